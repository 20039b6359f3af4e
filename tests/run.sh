#!/usr/bin/env bash
# Builds the program and the tests and runs them under Mono; prints "N passed, N failed".
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/lorlarel.Tests.csproj -c Release
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
set +e
MONO_IOMAP=all mono "$runner" tests/bin/Release/net48/lorlarel.Tests.dll -noshadow -nocolor | tee /tmp/xunit.out
rc=${PIPESTATUS[0]}
set -e
summary=$(grep -E 'Total: [0-9]+' /tmp/xunit.out | tail -1)
total=$(echo "$summary" | sed -E 's/.*Total: ([0-9]+).*/\1/')
failed=$(echo "$summary" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
errors=$(echo "$summary" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
skipped=$(echo "$summary" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed"
exit $rc
