#!/usr/bin/env bash
# Builds every project of PELMEDEX.sln (and the native stand-ins) into out/, then runs the tests.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build PELMEDEX.sln -c Release -nologo -v q -m
if [ "${1:-}" != "--no-test" ]; then
  xvfb-run -a dotnet test tests/PELMEDEX.Tests/PELMEDEX.Tests.csproj -c Release --no-build -nologo
fi
