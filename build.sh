#!/usr/bin/env bash
# Builds every part listed in TTU.slnx (the parts that compile, in the order of their references)
# into the run folder Program/; with "test" it then runs the xunit tests from that folder under Mono.
set -eo pipefail
cd "$(dirname "$0")"
dotnet build TTU.slnx -c Release -nologo -v q
[ "$1" = test ] || exit 0
export MONO_IOMAP=all DISPLAY=${DISPLAY:-:99}
mkdir -p TestResults
cd Program
rc=0
# the runner sits in the run folder and runs the tests in its own domain, with the program's
# probing paths, so that the entry assembly and Application.StartupPath are as for TTU.exe
cp "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/* .
cp TTU.Tests.dll.config xunit.console.exe.config
mono xunit.console.exe TTU.Tests.dll -noappdomain -parallel none -xml ../TestResults/results.xml || rc=$?
python3 - ../TestResults/results.xml <<'PY' || true
import sys, xml.etree.ElementTree as E
a = E.parse(sys.argv[1]).getroot().find('assembly')
print(f"{int(a.get('passed'))} passed, {int(a.get('failed')) + int(a.get('errors', 0))} failed, {a.get('skipped')} skipped")
PY
exit $rc
