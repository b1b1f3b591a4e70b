#!/usr/bin/env bash
# Runs every test assembly under mono with the xunit console runner, one test at a time, and
# prints the totals as "N passed, N failed". Build first: dotnet build YazarKasa.slnx
set -uo pipefail
cd "$(dirname "$0")/.."
runner="$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
status=0; passed=0; failed=0
for dll in tests/*/bin/Debug/net48/*.Tests.dll; do
  log=$(mktemp)
  (cd "$(dirname "$dll")" && mono "$runner" "$(basename "$dll")" -parallel none -noshadow) 2>&1 | tee "$log" || status=1
  summary=$(grep -ao 'Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*' "$log" | tail -n 1)
  [ -n "$summary" ] || status=1
  read -r total errors fails <<< "$(echo "$summary" | tr -cd '0-9 ' | tr -s ' ')"
  passed=$((passed + ${total:-0} - ${errors:-0} - ${fails:-0})); failed=$((failed + ${errors:-0} + ${fails:-0}))
  rm -f "$log"
done
echo "$passed passed, $failed failed"
[ "$failed" = 0 ] || status=1
exit "$status"
