#!/usr/bin/env bash
# Builds every project of PELMEDEX.sln (and the native stand-ins) into out/, then runs the tests.
# The main client's parts share process-wide state (the connection manager, the service locator, the
# stand-in server), so each test namespace runs in a test host of its own, with a home folder of its own
# (Mono keeps the user's registry, where the client's local settings live, under the home folder).
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build PELMEDEX.sln -c Release -nologo -v q -m
[ "${1:-}" = "--no-test" ] && exit 0
proj=tests/PELMEDEX.Tests/PELMEDEX.Tests.csproj
spaces=$(dotnet test $proj -c Release --no-build -nologo --list-tests 2>/dev/null | grep -o '^ *PELMEDEX\.Tests\.[A-Za-z0-9_]*\.' | tr -d ' ' | sort -u)
passed=0 failed=0 rc=0
for ns in $spaces; do
  set +e
  out=$(HOME=$(mktemp -d) DOTNET_CLI_HOME=${DOTNET_CLI_HOME:-$HOME} xvfb-run -a dotnet test $proj -c Release --no-build -nologo --blame-hang-timeout 120s --filter "FullyQualifiedName~$ns" 2>&1)
  r=$?
  set -e
  echo "$out" | grep -E -A1 '^  Failed |Passed!|Failed!|Error Message|inactivity' | grep -v -E '^--$|^  Stack Trace:' || true
  p=$(echo "$out" | grep -o 'Passed: *[0-9]*' | grep -o '[0-9]*' | tail -1)
  f=$(echo "$out" | grep -o 'Failed: *[0-9]*' | grep -o '[0-9]*' | tail -1)
  passed=$((passed + ${p:-0})); failed=$((failed + ${f:-0}))
  if [ $r -ne 0 ]; then rc=1; echo "$out" | grep -E -A1 'Reason:|crash occurred|All tests finished' | cut -c1-200; echo "$ns: test run failed"; fi
done
echo "$passed passed, $failed failed"
exit $rc
