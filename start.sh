#!/usr/bin/env bash
# Starts the add-in through the host stand-in: ./start.sh ROOT [PART.prt | ACTION ...]
# Builds, starts the automation server replacement on a free loopback port (data in ROOT/server),
# then runs examples/NxHost: Startup with ROOT as the host's folder, then the named menu actions.
set -euo pipefail
cd "$(dirname "$0")"
if [ $# -lt 1 ]; then
  echo "usage: ./start.sh ROOT [PART.prt | ACTION ...]   (e.g. ./start.sh run parts/M100.prt Mt_Part_List)"
  exit 2
fi
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null || ! command -v gcc >/dev/null; then
  apt-get update -q
  DEBIAN_FRONTEND=noninteractive apt-get install -y -q mono-complete xvfb xauth gcc
fi
# The host's native libraries' stand-in (stubs/ufun), which the build copies beside the assemblies.
mkdir -p stubs/ufun/bin
gcc -shared -fPIC -o stubs/ufun/bin/libufun.so stubs/ufun/ufun.c
cp stubs/ufun/bin/libufun.so stubs/ufun/bin/libufun_cam.so
dotnet build examples/NxHost/NxHost.csproj -c Debug -nologo -v q -clp:ErrorsOnly
dotnet build stubs/AutomationServer/AutomationServer.csproj -c Debug -nologo -v q -clp:ErrorsOnly
root=$(realpath -m "$1")
shift
mkdir -p "$root/server/data" "$root/server/update"

# A free port on 127.0.0.1 for the replacement server; the add-in is pointed at it.
port=${NXHOST_SERVER_PORT:-}
if [ -z "$port" ]; then
  for port in $(shuf -i 20000-40000 -n 50); do
    (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null || break
  done
fi
mono stubs/AutomationServer/bin/Debug/AutomationServer.exe "$port" "$root/server/data" "$root/server/update" &
server=$!
trap 'kill "$server" 2>/dev/null || true' EXIT
for _ in $(seq 50); do
  (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break
  sleep 0.2
done

export NXHOST_SERVER_PORT=$port
MONO_IOMAP=all xvfb-run -a mono examples/NxHost/bin/Debug/NxHost.exe "$root" "$@"
