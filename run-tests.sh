#!/usr/bin/env bash
# Builds every project, starts the stand-in API server, runs all tests under Xvfb from the test
# exe's own folder, stops the server, and exits non-zero when a test fails.
set -u
root=$(cd "$(dirname "$0")" && pwd)
dotnet build "$root/MWS.slnx" -c Debug || exit 1

server="$root/stubs/ApiServer/bin/Debug/net48"
rm -f "$server/api.log"
(cd "$server" && exec mono ApiServer.exe http://127.0.0.1:8085/ users.xml api.log) &
pid=$!
trap 'kill $pid 2>/dev/null' EXIT
for _ in $(seq 100); do (echo > /dev/tcp/127.0.0.1/8085) 2>/dev/null && break; sleep 0.1; done

cd "$root/tests/MWS.Tests/bin/Debug/net48" || exit 1
PATH="$root/stubs:$PATH" MONO_IOMAP=all xvfb-run -a mono '.\MWS.Tests.exe' -noColor 2>&1 | tee /tmp/mws-tests.out
rc=${PIPESTATUS[0]}
summary=$(grep -o 'Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*' /tmp/mws-tests.out | tail -1)
if [ -n "$summary" ]; then
  read -r total errors failed <<< "$(echo "$summary" | tr -dc '0-9 ' | tr -s ' ')"
  echo; echo "$((total - failed - errors)) passed, $((failed + errors)) failed"
fi
exit "$rc"
