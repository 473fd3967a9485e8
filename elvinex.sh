#!/usr/bin/env bash
# ElviNex build and test script.
#   ./elvinex.sh test           build everything (program, stand-ins, tests) and run all the tests
#   ./elvinex.sh start [-dev]   build, start the stand-ins and run ElviNex (-dev: developer menus)
set -euo pipefail
cd "$(dirname "$0")"

packages=$(dotnet nuget locals global-packages -l | sed 's/^[^:]*: *//')

build() {
    dotnet build ElviNex.sln -nologo -v q
    gcc -shared -fPIC -O2 -o build/ptyshim.so stubs/native/ptyshim.c -ldl
    gcc -shared -fPIC -O2 -o build/libkernel32.so stubs/native/kernel32.c -ldl
    gcc -shared -fPIC -O2 -o build/3dfaceSdk.dll stubs/native/3dfaceSdk.c -lm -lpthread
    gcc -shared -fPIC -O2 -o build/libwinmm.so stubs/native/winmm.c
    cp build/libkernel32.so build/libwinmm.so build/3dfaceSdk.dll build/libOpenCvSharpExtern.so build/tests/
}

case "${1:-test}" in
    test)
        build
        cd build/tests
        # each test class in its own process
        passed=0 failed=0
        for class in $(sed -n 's/^ *public class \([A-Za-z]*Tests\)\b.*/\1/p' ../../tests/ElviNex.Tests/*.cs); do
            xvfb-run -a env LD_PRELOAD="$PWD/../ptyshim.so" \
                mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" ElviNex.Tests.dll \
                -noappdomain -verbose -class "ElviNex.Tests.$class" > "$class.log" 2>&1 || true
            cat "$class.log"
            summary=$(grep -E 'Total: [0-9]+' "$class.log" | tail -n 1 || true)
            if [ -z "$summary" ]; then
                failed=$((failed + 1))
                continue
            fi
            total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary")
            bad=$(( $(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$summary") + $(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$summary") ))
            skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$summary")
            passed=$((passed + total - bad - skipped))
            failed=$((failed + bad))
        done
        echo "$passed passed, $failed failed"
        [ $failed -eq 0 ]
        ;;
    start)
        build
        shift
        run=build/run
        mkdir -p "$run"
        pids=()
        trap 'kill "${pids[@]}" 2>/dev/null; rm -f /dev/video60-RGB /dev/video61-IR' EXIT
        [ -f "$run/data.json" ] || cp stubs/WebApp/data.json "$run/data.json"
        for device in sy lcus; do
            socat pty,raw,echo=0,link="$run/$device-host" pty,raw,echo=0,link="$run/$device-device" & pids+=($!)
        done
        sleep 1
        mono build/Devices.exe sy "$run/sy-device" "$run/finger.bin" & pids+=($!)
        mono build/Devices.exe lcus "$run/lcus-device" & pids+=($!)
        mono build/WebApp.exe 8090 "$run/data.json" & pids+=($!)
        mono build/OnvifCamera.exe 8899 admin admin & pids+=($!)
        mono build/Cameras.exe "$run/rgb.avi" face 120 /dev/video60-RGB
        mono build/Cameras.exe "$run/ir.avi" ir 120 /dev/video61-IR
        awk -v sy="$PWD/$run/sy-host" -v lcus="$PWD/$run/lcus-host" '
            /^\[/ { section = $0 }
            section == "[SerialPortConfig]" && /^PortName=/ { $0 = "PortName=" sy }
            section == "[YkusSerialPortConfig]" && /^PortName=/ { $0 = "PortName=" lcus }
            { print }' src/ElviNex/config/config.ini > build/config/config.ini
        export FINGER_READER_FILE="$PWD/$run/finger.bin"
        display=()
        [ -n "${DISPLAY:-}" ] || display=(xvfb-run -a)
        "${display[@]}" env LD_PRELOAD="$PWD/build/ptyshim.so" mono build/MonoHost.exe "$@"
        ;;
    *)
        echo "usage: $0 test | start [-dev]" >&2
        exit 2
        ;;
esac
