#!/usr/bin/env bash
# Builds everything, starts the program (./run.sh start), runs the tests, stops the program.
set -e
ROOT="$(cd "$(dirname "$0")" && pwd)"
cd "$ROOT"
./run.sh start
trap './run.sh stop' EXIT
dotnet build tests/NORROFEN.Tests.csproj -nologo -v q
PKGS="${NUGET_PACKAGES:-$HOME/.nuget/packages}"
set +e
mono "$PKGS/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" tests/bin/NORROFEN.Tests.dll -parallel none "$@" | tee run/tests.log
status=${PIPESTATUS[0]}
awk -F'[:,] *' '/Total:/ { printf "%d passed, %d failed, %d skipped\n", $2-$4-$6-$8, $4+$6, $8 }' run/tests.log
exit $status
