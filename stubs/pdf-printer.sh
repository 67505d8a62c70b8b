#!/usr/bin/env bash
# Stand-in for the receipt printer, a device these machines lack: CUPS with Debian's cups-pdf
# virtual printer as the default printer. Each printed page lands as a PDF in ~/PDF of the user
# who prints. Safe to run again.
set -euo pipefail

if ! dpkg -s cups printer-driver-cups-pdf >/dev/null 2>&1; then
    DEBIAN_FRONTEND=noninteractive apt-get install -y -q cups printer-driver-cups-pdf
fi
if ! lpstat -r | grep -q "is running"; then
    cupsd
    for _ in $(seq 50); do lpstat -r | grep -q "is running" && break; sleep 0.2; done
fi
lpadmin -p PDF -E -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
lpadmin -d PDF
lpstat -d
