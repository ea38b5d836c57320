#!/usr/bin/env bash
# Builds every part listed in TTU.slnx (the parts that compile, in the order of their references)
# into the run folder Program/; with "test" it then runs the xunit tests from that folder under Mono.
set -eo pipefail
cd "$(dirname "$0")"
dotnet build TTU.slnx -c Release -nologo -v q
[ "$1" = test ] || exit 0
export MONO_IOMAP=all DISPLAY=${DISPLAY:-:99}
mkdir -p TestResults && rm -f TestResults/results.xml
cd Program
# the runner sits in the run folder and runs the tests in its own domain, with the program's
# probing paths, so that the entry assembly and Application.StartupPath are as for TTU.exe
cp "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/* .
cp TTU.Tests.dll.config xunit.console.exe.config
# Mono may crash while it shuts down after the summary: the results file decides.
mono xunit.console.exe TTU.Tests.dll -noappdomain -parallel none -xml ../TestResults/results.xml || true
python3 - ../TestResults/results.xml <<'PY'
import sys, xml.etree.ElementTree as E
a = E.parse(sys.argv[1]).getroot().find('assembly')
failed = int(a.get('failed')) + int(a.get('errors', 0))
print(f"{int(a.get('passed'))} passed, {failed} failed, {a.get('skipped')} skipped")
sys.exit(1 if failed or not int(a.get('total')) else 0)
PY
