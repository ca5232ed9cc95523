#!/usr/bin/env bash
# Builds and starts the stand-in server (stubs/server) in the background unless it already answers;
# prints the process id of a server it started.
set -eu
here=$(cd "$(dirname "$0")" && pwd)
url=http://127.0.0.1:5080
curl -s -o /dev/null "$url/_state" && exit 0
dotnet build "$here" -nologo -v q >&2
nohup dotnet "$here/bin/Debug/net10.0/server.dll" --urls "$url" > /tmp/stand-in-server.log 2>&1 &
echo $!
for i in $(seq 1 30); do curl -s -o /dev/null "$url/_state" && exit 0; sleep 1; done
echo "stand-in server did not start, see /tmp/stand-in-server.log" >&2
exit 1
