#!/usr/bin/env bash
# Builds the solution and runs the tests, with the stand-ins (stubs/server, stubs/win32) in place.
set -u
cd "$(dirname "$0")"
dotnet build EndpointAgents.slnx -nologo -v q || exit 1
bash stubs/win32/install.sh tests/bin/Debug/net48 || exit 1
server=$(bash stubs/server/start.sh) || exit 1
# The windows' tests make their forms on a display: a new Xvfb one when there is none.
if [ -n "${DISPLAY:-}" ]; then
  dotnet test EndpointAgents.slnx --no-build -nologo
else
  xvfb-run -a dotnet test EndpointAgents.slnx --no-build -nologo
fi
status=$?
[ -n "$server" ] && kill $server
exit $status
