#!/usr/bin/env bash
# Builds every part and runs every test.
set -euo pipefail
cd "$(dirname "$0")"
# The System page's Restart and ShutDown reach the power command stand-in, never the machine's own.
export PATH="$PWD/stubs:$PATH"

dotnet build ZaldaTix.HWAgent.slnx
# One test project at a time: the status-check tests use the printer port 9100 on 127.0.0.1.
dotnet test ZaldaTix.HWAgent.slnx --no-build -m:1

# The tray app's tests target net48: they run under Mono, on an X display of their own.
xvfb-run -a mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    001_ZaldaTixHWAgentWindows/tests/bin/Debug/net48/ZaldaTix.HWAgent.Windows.Tests.dll
