#!/usr/bin/env bash
# Builds the solution and runs the tests, with the stand-in server (stubs/server) running.
set -u
cd "$(dirname "$0")"
dotnet build EndpointAgents.slnx -nologo -v q || exit 1
dotnet build stubs/server -nologo -v q || exit 1
server=""
if ! curl -s -o /dev/null http://127.0.0.1:5080/_state; then
  dotnet stubs/server/bin/Debug/net10.0/server.dll --urls http://127.0.0.1:5080 > /tmp/stand-in-server.log 2>&1 &
  server=$!
  for i in $(seq 1 30); do curl -s -o /dev/null http://127.0.0.1:5080/_state && break; sleep 1; done
fi
dotnet test EndpointAgents.slnx --no-build -nologo
status=$?
[ -n "$server" ] && kill $server
exit $status
