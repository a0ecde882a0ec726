#!/usr/bin/env bash
# Builds every project of PELMEDEX.sln (and the native stand-ins) into out/, then runs the tests.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build PELMEDEX.sln -c Release -nologo -v q -m
if [ "${1:-}" != "--no-test" ]; then
  set +e
  xvfb-run -a dotnet test tests/PELMEDEX.Tests/PELMEDEX.Tests.csproj -c Release --no-build -nologo | tee /tmp/pelmedex-test.log
  rc=${PIPESTATUS[0]}
  set -e
  p=$(grep -o 'Passed: *[0-9]*' /tmp/pelmedex-test.log | grep -o '[0-9]*' | tail -1)
  f=$(grep -o 'Failed: *[0-9]*' /tmp/pelmedex-test.log | grep -o '[0-9]*' | tail -1)
  echo "${p:-0} passed, ${f:-0} failed"
  exit $rc
fi
