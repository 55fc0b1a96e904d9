#!/usr/bin/env bash
# Builds every part and runs the tests in tests/ with xunit.console.exe under Mono and Xvfb.
# Installs the Debian packages it needs when they are missing. Fails when a build or a test fails.
set -u
cd "$(dirname "$0")"

need=()
command -v mono >/dev/null || need+=(mono-complete)
command -v xvfb-run >/dev/null || need+=(xvfb xauth)
command -v cert-sync >/dev/null || need+=(ca-certificates-mono)
command -v openssl >/dev/null || need+=(openssl)
if [ ${#need[@]} -gt 0 ]; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${need[@]}" >/dev/null || exit 1
fi

dotnet build Obremex.sln -nologo -v q -clp:ErrorsOnly || exit 1

export MONO_IOMAP=all
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
passed=0; failed=0; status=0
for dll in tests/*/bin/Debug/net48/*.Tests.dll; do
  name=$(basename "$dll" .dll)
  out=$(mktemp)
  (cd "$(dirname "$dll")" && xvfb-run -a mono "$runner" "$name.dll" -parallel none -noshadow) >"$out" 2>&1
  rc=$?
  cat "$out"
  line=$(grep -E "^ +$name +Total:" "$out" | tail -1)
  total=$(echo "$line" | sed -E 's/.*Total: ([0-9]+).*/\1/')
  bad=$(echo "$line" | sed -E 's/.*Errors: ([0-9]+), Failed: ([0-9]+).*/\1 \2/' | awk '{print $1+$2}')
  if [ -z "$line" ]; then bad=1; total=1; fi
  passed=$((passed + total - bad)); failed=$((failed + bad))
  [ $rc -ne 0 ] && status=1
  rm -f "$out"
done
echo "$passed passed, $failed failed"
[ $failed -eq 0 ] && exit $status || exit 1
