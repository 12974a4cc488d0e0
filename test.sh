#!/usr/bin/env bash
# Builds every part and runs the tests under Mono (installs mono-complete, xvfb, gcc, and xdotool and
# x11-utils, with which tests type into and click the add-in's windows, when missing).
set -euo pipefail
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null || ! command -v xdotool >/dev/null || ! command -v xwininfo >/dev/null || ! command -v gcc >/dev/null; then
  apt-get update -q
  DEBIAN_FRONTEND=noninteractive apt-get install -y -q mono-complete xvfb xauth xdotool x11-utils gcc
fi
# The host's native libraries' stand-in (stubs/ufun), which the build copies beside the assemblies.
mkdir -p stubs/ufun/bin
gcc -shared -fPIC -o stubs/ufun/bin/libufun.so stubs/ufun/ufun.c
cp stubs/ufun/bin/libufun.so stubs/ufun/bin/libufun_cam.so
dotnet build MtIms.sln -c Debug -nologo -v q
runner=$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console" -path '*tools/net48/xunit.console.exe' | head -n 1)
export MONO_IOMAP=all
out=$(mktemp)
# Each test runs on a display of its own: windows a test's jobs leave (or that a test answers with
# xdotool) can't meet another test's. A test passes when the runner reports it passed: Mono may
# still abort its timer thread mid-sort as the runner exits, which sets the runner's exit code.
tests=$(awk '/^    (public|internal) (sealed |static )?class [A-Za-z0-9_]+/ { match($0, /class [A-Za-z0-9_]+/); cls = substr($0, RSTART + 6, RLENGTH - 6) }
             /\[Fact\]/ { fact = 1; next }
             fact && /(public|internal) .*[A-Za-z0-9_]+\(/ { match($0, /[A-Za-z0-9_]+\(/); print "Tests." cls "." substr($0, RSTART, RLENGTH - 1); fact = 0 }' tests/*.cs)
passed=0
failed=0
for test in $tests; do
  xvfb-run -a mono "$runner" tests/bin/Debug/Tests.dll -noappdomain -parallel none -method "$test" 2>&1 | tee "$out" || true
  if grep -q "Total: 1, Errors: 0, Failed: 0, Skipped: 0" "$out"; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAILED: $test"; fi
done
rm -f "$out"
# The plain closing line: N passed, N failed.
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
