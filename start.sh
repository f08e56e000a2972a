#!/bin/bash
# Starts the device stand-in (port 8899, data folder stubs/data unless given) in the background and
# the print service on localhost (port 8888 unless given) under Xvfb, for the print preview.
# Usage: ./start.sh [PORT] [DEVICE_PORT] [DATA_DIR]   (after ./build.sh)
cd "$(dirname "$0")"
export MONO_IOMAP=all
stubs/cups-pdf-setup.sh 2>/dev/null
mono stubs/bin/Debug/net48/Alritec.Stubs.exe device "${2:-8899}" "${3:-stubs/data}" &
exec xvfb-run -a mono src/bin/Debug/net48/Alritec.Printer.exe "${1:-8888}"
