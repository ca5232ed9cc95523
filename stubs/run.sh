#!/usr/bin/env bash
# Starts one program of the suite the way its users would, under Mono, with the stand-ins in place:
#   bash stubs/run.sh SelnerioCISOSysInfo|EcholockUnInstallerSetup|EchoLockMultiLogin|OtherSvcEL [arguments]
set -eu
root=$(cd "$(dirname "$0")/.." && pwd)
part=$1; shift
project=$(ls "$root/$part"/*.csproj)
dotnet build "$project" -nologo -v q >&2
out=$(dirname "$project")/bin/Debug/net48
bash "$root/stubs/win32/install.sh" "$out"
bash "$root/stubs/server/start.sh" > /dev/null
exe=$(basename "$project" .csproj).exe
cd "$out"
case "$exe" in
  # Mono keeps the event log as files in this folder; 001 reads its System log from there.
  SelnerioCISOSysInfo.exe) export MONO_EVENTLOG_TYPE=${MONO_EVENTLOG_TYPE:-local:$out/EventLog}; exec mono "$exe" "$@" ;;
  # A window opens on the display in DISPLAY, else on a new Xvfb display.
  EcholockUnInstallerSetup.exe|EchoLockMultiLogin.exe) if [ -n "${DISPLAY:-}" ]; then exec mono "$exe" "$@"; else exec xvfb-run -a mono "$exe" "$@"; fi ;;
  OtherSvcEL.exe) exec mono-service -l:"$out/$exe.lock" "$exe" "$@" ;;
  *) echo "not a program started here: $part" >&2; exit 2 ;;
esac
