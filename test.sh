#!/usr/bin/env bash
# Builds everything and runs all tests under Mono on a virtual display; the last line is
# "N passed, N failed".
set -u
cd "$(dirname "$0")"
dotnet build NetMeetClient.sln -nologo -v q || exit 1
export MONO_IOMAP=all
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: *//')
runner="${packages%/}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
log=$(mktemp)
xvfb-run -a -s "-screen 0 1280x1024x24 -noreset" mono "$runner" tests/NetMeetClient.Tests/bin/Debug/net48/NetMeetClient.Tests.dll -noshadow -parallel none 2>&1 | tee "$log"
status=${PIPESTATUS[0]}
total=$(grep -o 'Total: [0-9]*' "$log" | tail -1 | grep -o '[0-9]*')
failed=$(grep -o 'Failed: [0-9]*' "$log" | tail -1 | grep -o '[0-9]*')
errors=$(grep -o 'Errors: [0-9]*' "$log" | tail -1 | grep -o '[0-9]*')
rm -f "$log"
failed=$(( ${failed:-0} + ${errors:-0} ))
[ -n "${total:-}" ] || { echo "0 passed, 1 failed"; exit 1; }
echo "$(( total - failed )) passed, $failed failed"
[ "$status" = 0 ] && [ "$failed" = 0 ]
