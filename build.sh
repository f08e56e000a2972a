#!/bin/bash
# Installs what is missing, starts the CUPS stand-in printer, builds, and runs the tests
# (./build.sh --no-test builds only).
set -e
cd "$(dirname "$0")"
packages="mono-devel libgdiplus cups printer-driver-cups-pdf poppler-utils fonts-wqy-microhei xvfb xauth zbar-tools tesseract-ocr gcc pkg-config libpoppler-glib-dev libcairo2-dev"
missing=$(for p in $packages; do dpkg -s $p >/dev/null 2>&1 || echo $p; done)
if [ -n "$missing" ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
fi
stubs/cups-pdf-setup.sh
mkdir -p stubs/bin
gcc -shared -fPIC -o stubs/bin/libPDFToX.so stubs/pdftox.c $(pkg-config --cflags --libs poppler-glib cairo)
dotnet build tests/Alritec.Printer.Tests.csproj -nologo -v q
[ "$1" = "--no-test" ] && exit 0
export MONO_IOMAP=all
mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe tests/bin/Debug/net48/Alritec.Printer.Tests.dll -noshadow
