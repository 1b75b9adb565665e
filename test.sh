#!/usr/bin/env bash
# Builds the whole solution and runs every test under Mono (windows under Xvfb).
# Ends with the line "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")"
dotnet build SpeechExec.sln -nologo -v q -clp:ErrorsOnly || { echo "0 passed, 1 failed"; exit 1; }
runner=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
export MONO_IOMAP=all
# The programs write settings, logs and Mono's registry under the user's folders: give the tests their own.
export HOME=$(mktemp -d); unset XDG_CONFIG_HOME
out=$(mktemp)
xvfb-run -a mono "$runner" tests/SpeechExec.Tests/bin/Debug/SpeechExec.Tests.dll -noshadow -nocolor "$@" 2>&1 | tee "$out"
rc=${PIPESTATUS[0]}
total=$(grep -oE 'Total: [0-9]+' "$out" | tail -1 | grep -oE '[0-9]+')
failed=$(grep -oE 'Failed: [0-9]+' "$out" | tail -1 | grep -oE '[0-9]+')
errors=$(grep -oE 'Errors: [0-9]+' "$out" | tail -1 | grep -oE '[0-9]+')
skipped=$(grep -oE 'Skipped: [0-9]+' "$out" | tail -1 | grep -oE '[0-9]+')
rm -f "$out"
total=${total:-0}; failed=$(( ${failed:-0} + ${errors:-0} )); skipped=${skipped:-0}
[ "$total" -eq 0 ] && failed=$(( failed + 1 ))
echo "$(( total - failed - skipped )) passed, ${failed} failed, ${skipped} skipped"
[ "$rc" -eq 0 ] && [ "$failed" -eq 0 ]
