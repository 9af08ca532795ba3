#!/usr/bin/env bash
# Builds the MessageBeep stand-in, starts the two Modbus device stand-ins that the tests use
# (Modbus TCP on 15020, RTU over TCP on 15021), builds and runs every test under Xvfb, and stops
# the devices again.
set -eu
cd "$(dirname "$0")/.."
mkdir -p build
cc -shared -fPIC -o build/libuser32.so stubs/user32.c
/usr/bin/python3 stubs/modbus_device.py 15020 & tcp=$!
/usr/bin/python3 stubs/modbus_device.py 15021 rtu & rtu=$!
trap 'kill $tcp $rtu' EXIT
for port in 15020 15021; do
  for i in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null && break; sleep 0.2; done
done
LD_LIBRARY_PATH=$PWD/build xvfb-run -a dotnet test tests
