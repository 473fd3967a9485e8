#!/usr/bin/env bash
# ElviNex build and test script.
#   ./elvinex.sh test    build everything (program, stand-ins, tests) and run all the tests
set -euo pipefail
cd "$(dirname "$0")"

packages=$(dotnet nuget locals global-packages -l | sed 's/^[^:]*: *//')

build() {
    dotnet build ElviNex.sln -nologo -v q
    gcc -shared -fPIC -O2 -o build/ptyshim.so stubs/native/ptyshim.c -ldl
    gcc -shared -fPIC -O2 -o build/libkernel32.so stubs/native/kernel32.c -ldl
    gcc -shared -fPIC -O2 -o build/3dfaceSdk.dll stubs/native/3dfaceSdk.c -lm -lpthread
    cp build/libkernel32.so build/3dfaceSdk.dll build/libOpenCvSharpExtern.so build/tests/
}

case "${1:-test}" in
    test)
        build
        cd build/tests
        xvfb-run -a env LD_PRELOAD="$PWD/../ptyshim.so" \
            mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" ElviNex.Tests.dll -noappdomain
        ;;
    *)
        echo "usage: $0 test" >&2
        exit 2
        ;;
esac
