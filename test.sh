#!/usr/bin/env bash
# Builds the solution and runs the tests.
set -u
cd "$(dirname "$0")"
dotnet build EndpointAgents.slnx -nologo -v q || exit 1
dotnet test EndpointAgents.slnx --no-build -nologo
