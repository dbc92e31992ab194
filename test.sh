#!/bin/bash
# Builds the example and runs it on a scratch install folder, without and with stubs/cacls.exe.
cd "$(dirname "$0")" || exit 1
dotnet build example -v q -nologo || exit 1
dir=$(mktemp -d "${TMPDIR:-/tmp}/delicer test.XXXX")
trap 'rm -rf "$dir"' EXIT
mkdir "$dir/Logs" "$dir/Download" && touch "$dir/Logs/Delicer.log" "$dir/Logs/Updater.log"
chmod 600 "$dir"/Logs/*.log && chmod 700 "$dir/Download"
passed=0 failed=0
check() { if [ "$2" = "$3" ]; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL: $1: got '$2', want '$3'"; fi; }
modes() { stat -c %a "$dir/Logs/Delicer.log" "$dir/Logs/Updater.log" "$dir/Download" | tr '\n' ' '; }
out=$(PATH=/usr/bin:/bin mono example/bin/Debug/net48/Install.exe "$dir/"; echo "exit $?")
check "no cacls.exe: exit" "$(tail -n 1 <<<"$out")" "exit 0"
check "no cacls.exe: logged" "$(grep -c Win32Exception <<<"$out")" 1
check "no cacls.exe: modes" "$(modes)" "600 600 700 "
PATH="$PWD/stubs:$PATH" mono example/bin/Debug/net48/Install.exe "$dir/"
check "with cacls.exe: modes" "$(modes)" "777 777 777 "
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
