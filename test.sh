#!/usr/bin/env bash
# Builds everything and runs every test: bash test.sh
set -euo pipefail
cd "$(dirname "$0")"
dotnet build OutlookPresence.sln -nologo -v q
bash stubs/win32/build.sh
bash stubs/Communicator/setup.sh
export MONO_IOMAP=all LD_LIBRARY_PATH="$PWD/stubs/win32/out${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
preload="LD_PRELOAD=$PWD/stubs/win32/out/libkernel32.so"
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
log=$(mktemp)
# The gateway's connection threads are foreground threads (the product ends its process with
# Environment.Exit), so a runner that has printed its summary is ended rather than waited for.
# The in-process gateway and the end-to-end children each need the Communicator stand-in's port,
# so each test assembly runs in a runner process of its own.
for t in TelriRia OutlookPresenceGw EndToEnd; do
    out=$(mktemp)
    xvfb-run -a env "$preload" mono "$runner" tests/$t.Tests/bin/Debug/net48/$t.Tests.dll -parallel none -noappdomain > "$out" 2>&1 &
    pid=$!
    while kill -0 $pid 2>/dev/null && ! grep -q "Total: .*Time:" "$out"; do sleep 1; done
    sleep 1
    pkill -P $pid 2>/dev/null || true
    wait $pid 2>/dev/null || true
    cat "$out" | tee -a "$log"
    rm -f "$out"
done
# The runner's summary line per assembly: "Total: N, Errors: N, Failed: N, Skipped: N, Time: …"
summary=$(sed -nE 's/.*Total: ([0-9]+), Errors: ([0-9]+), Failed: ([0-9]+), Skipped: ([0-9]+).*/\1 \2 \3 \4/p' "$log" |
    awk '{ n++; t += $1; e += $2; f += $3; s += $4 }
         END { printf "%d passed, %d failed, %d skipped %d\n", t - e - f - s, f + e + (3 - n), s, f + e + (3 - n) }')
rm -f "$log"
echo "${summary% *}"
[ "${summary##* }" = 0 ]
