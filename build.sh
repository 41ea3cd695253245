#!/usr/bin/env bash
# Builds the program, its stand-ins and the tests into build/; with --test it also runs the
# tests under Xvfb and ends with the line "N passed, N failed". The tests' command line carries
# the start's parameter, as the README's start command does.
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p build
gcc -shared -fPIC -O2 -o build/libkernel32.so stubs/native/kernel32.c -ldl
gcc -shared -fPIC -O2 -o build/libhostengine.so stubs/native/engine.c -lsqlite3
# createtable.exe goes where BatchRunner looks: the output path "1/" of the start, in the run folder.
mkdir -p stubs/run/1
mcs -nologo -out:stubs/run/1/createtable.exe stubs/createtable/createtable.cs
rm -f stubs/run/_2062101619
sqlite3 stubs/run/_2062101619 < stubs/engine.sql
dotnet build tests/Tests.csproj -nologo -v q
cp build/*.so build/Program.exe.config build/tests/
[ "${1:-}" = "--test" ] || exit 0
runner=$(find ~/.nuget/packages/xunit.runner.console/2.9.3 -name xunit.console.exe -path '*net48*' | head -n 1)
MONO_IOMAP=all xvfb-run -a mono "$runner" build/tests/Tests.dll -noshadow -nologo -parallel none \
  -notrait "start=_2062102159::1_2062102147" | tee build/tests/result.txt || true
summary=$(grep -E "Total: [0-9]+" build/tests/result.txt | tail -n 1)
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary")
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$summary")
skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$summary")
echo "$((total - failed - skipped)) passed, $failed failed, $skipped skipped"
[ "$failed" = 0 ] && [ "$total" -gt 0 ]
