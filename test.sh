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
set +e
rc=0
# The in-process gateway and the end-to-end children each need the Communicator stand-in's port,
# so each test assembly runs in a runner process of its own.
for t in TelriRia OutlookPresenceGw EndToEnd; do
    xvfb-run -a env "$preload" mono "$runner" tests/$t.Tests/bin/Debug/net48/$t.Tests.dll -parallel none 2>&1 | tee -a "$log"
    [ "${PIPESTATUS[0]}" = 0 ] || rc=1
done
set -e
# The runner's summary line per assembly: "Total: N, Errors: N, Failed: N, Skipped: N, Time: …"
sed -nE 's/.*Total: ([0-9]+), Errors: ([0-9]+), Failed: ([0-9]+), Skipped: ([0-9]+).*/\1 \2 \3 \4/p' "$log" |
    awk '{ t += $1; e += $2; f += $3; s += $4 }
         END { printf "%d passed, %d failed, %d skipped\n", t - e - f - s, f + e, s }'
rm -f "$log"
exit $rc
