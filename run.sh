#!/bin/bash
# Builds and runs SQLdoctor and its stand-ins under Mono. See README.md.
set -e
cd "$(dirname "$0")"
ROOT="$PWD"
export MONO_IOMAP=all
export LOCALAPPDATA="${LOCALAPPDATA:-$HOME/.local/share}"
export PATH="$ROOT/stubs/msiexec:$PATH"

build() {
    dotnet build SQLdoctor.slnx -nologo -v q -clp:ErrorsOnly
}

# A display for the Windows Forms programs: Xvfb on a free display when none is set or it doesn't answer.
display() {
    if [ -z "$DISPLAY" ] || ! xdpyinfo >/dev/null 2>&1; then
        local number="$(mktemp)"
        # Xvfb writes its display's number once it is ready. -noreset: a reset when its last client leaves
        # would refuse a client that connects in that moment.
        Xvfb -displayfd 3 -noreset -screen 0 1280x1024x24 3>"$number" >/dev/null 2>&1 &
        STARTED_XVFB=$!
        for _ in $(seq 300); do [ -s "$number" ] && break; sleep 0.1; done
        export DISPLAY=":$(head -n 1 "$number")"
        xdpyinfo >/dev/null || { echo "Xvfb did not start." >&2; exit 1; }
    fi
}

# The SQL Server stand-in on 127.0.0.1 (port SQLSERVER_PORT, 1433 by default), started when none answers there.
SQLSERVER_PORT="${SQLSERVER_PORT:-1433}"
sqlserver_up() {
    (exec 3<>/dev/tcp/127.0.0.1/$SQLSERVER_PORT) 2>/dev/null
}
start_sqlserver() {
    if ! sqlserver_up; then
        dotnet stubs/SqlServer/bin/Debug/SqlServerStandIn.dll --port "$SQLSERVER_PORT" "$@" > "${TMPDIR:-/tmp}/sqlserver-standin.log" 2>&1 &
        STARTED_SQLSERVER=$!
        for _ in $(seq 50); do sqlserver_up && break; sleep 0.2; done
    fi
}

case "$1" in
    build)
        build ;;
    test)
        build
        # The tests need the stand-in's seed as it starts, so they don't share a running one; they connect to
        # localhost, port 1433.
        SQLSERVER_PORT=1433
        if sqlserver_up; then
            echo "A server already answers on port $SQLSERVER_PORT; stop it before the tests." >&2
            exit 1
        fi
        display
        start_sqlserver
        # The tests keep their settings, analyses and logs in a folder of their own.
        export XDG_CONFIG_HOME="$(mktemp -d)" LOCALAPPDATA="$(mktemp -d)"
        timeout 3600 mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe \
            tests/bin/Debug/SQLdoctor.Tests.dll -noshadow | tee /tmp/sqldoctor-tests.log || true
        status=${PIPESTATUS[0]}
        [ -z "$STARTED_SQLSERVER" ] || kill "$STARTED_SQLSERVER"
        [ -z "$STARTED_XVFB" ] || kill "$STARTED_XVFB"
        # One plain closing line: "N passed, N failed".
        sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' /tmp/sqldoctor-tests.log |
            { read -r total errors failed skipped; echo "tests: $((total - failed - skipped)) passed, $((failed + errors)) failed, $skipped skipped"; }
        exit $status ;;
    updater)
        shift
        build
        display
        exec mono SQLdoctorUpdate/bin/Debug/SQLdoctorUpdate.exe "$@" ;;
    sqldoctor)
        build
        display
        start_sqlserver
        status=0
        mono SQLdoctor/bin/Debug/SQLdoctor.exe || status=$?
        [ -z "$STARTED_SQLSERVER" ] || kill "$STARTED_SQLSERVER"
        [ -z "$STARTED_XVFB" ] || kill "$STARTED_XVFB"
        exit $status ;;
    sqlserver)
        shift
        build
        exec dotnet stubs/SqlServer/bin/Debug/SqlServerStandIn.dll --port "$SQLSERVER_PORT" "$@" ;;
    *)
        echo "usage: $0 build | test | sqldoctor | updater <msi file> <SQLdoctor folder> | sqlserver [--os Windows|Linux] [--seed file]" >&2
        exit 2 ;;
esac
