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
set +e
xvfb-run -a mono "$runner" tests/bin/Debug/Tests.dll -noappdomain -parallel none | tee "$out"
rc=${PIPESTATUS[0]}
set -e
# The plain closing line: N passed, N failed.
awk '/Total: [0-9]+/ { for (i = 1; i <= NF; i++) { gsub(",", "", $(i+1)); if ($i == "Total:") t += $(i+1); if ($i == "Failed:" || $i == "Errors:") f += $(i+1) } }
     END { printf "%d passed, %d failed\n", t - f, f }' "$out"
rm -f "$out"
exit "$rc"
