#!/usr/bin/env bash
# Builds everything and runs every test: bash test.sh
set -euo pipefail
cd "$(dirname "$0")"
dotnet build OutlookPresence.sln -nologo -v q
bash stubs/win32/build.sh
bash stubs/Communicator/setup.sh
export MONO_IOMAP=all LD_LIBRARY_PATH="$PWD/stubs/win32/out${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
log=$(mktemp)
set +e
xvfb-run -a mono "$runner" tests/*/bin/Debug/net48/*.Tests.dll -parallel none 2>&1 | tee "$log"
rc=${PIPESTATUS[0]}
set -e
# The runner's summary line per assembly: "Total: N, Errors: N, Failed: N, Skipped: N, Time: …"
awk '/Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+/ {
        gsub(",", ""); t += $2; e += $4; f += $6; s += $8 }
     END { printf "%d passed, %d failed, %d skipped\n", t - e - f - s, f + e, s }' "$log"
rm -f "$log"
exit $rc
