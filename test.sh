#!/usr/bin/env bash
# Builds every part and runs the tests under Mono (installs mono-complete, xvfb, and xdotool and
# x11-utils, with which tests type into and click the add-in's windows, when missing).
set -euo pipefail
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null || ! command -v xdotool >/dev/null || ! command -v xwininfo >/dev/null; then
  apt-get update -q
  DEBIAN_FRONTEND=noninteractive apt-get install -y -q mono-complete xvfb xauth xdotool x11-utils
fi
dotnet build MtIms.sln -c Debug -nologo -v q
runner=$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console" -path '*tools/net48/xunit.console.exe' | head -n 1)
export MONO_IOMAP=all
out=$(mktemp)
# Each test runs on a display of its own: windows a test's jobs leave (or that a test answers with
# xdotool) can't meet another test's.
tests=$(awk '/^    (public|internal) (sealed |static )?class [A-Za-z0-9_]+/ { match($0, /class [A-Za-z0-9_]+/); cls = substr($0, RSTART + 6, RLENGTH - 6) }
             /\[Fact\]/ { fact = 1; next }
             fact && /(public|internal) .*[A-Za-z0-9_]+\(/ { match($0, /[A-Za-z0-9_]+\(/); print "Tests." cls "." substr($0, RSTART, RLENGTH - 1); fact = 0 }' tests/*.cs)
rc=0
set +e
for test in $tests; do
  xvfb-run -a mono "$runner" tests/bin/Debug/Tests.dll -noappdomain -parallel none -method "$test" | tee -a "$out"
  [ "${PIPESTATUS[0]}" -eq 0 ] || rc=1
done
set -e
# The plain closing line: N passed, N failed.
awk '/Total: [0-9]+/ { for (i = 1; i <= NF; i++) { gsub(",", "", $(i+1)); if ($i == "Total:") t += $(i+1); if ($i == "Failed:" || $i == "Errors:") f += $(i+1) } }
     END { printf "%d passed, %d failed\n", t - f, f }' "$out"
rm -f "$out"
exit "$rc"
