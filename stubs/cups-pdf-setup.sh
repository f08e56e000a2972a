#!/bin/sh
# Stand-in printer: starts cupsd with a cups-pdf queue "PDF" (the default printer), so every page
# that the component prints lands as a PDF in /var/spool/cups-pdf/out.
set -e
sed -i 's|^#*Out .*|Out /var/spool/cups-pdf/out|' /etc/cups/cups-pdf.conf
mkdir -p /var/spool/cups-pdf/out
# pgrep would also match a killed cupsd that is left as a zombie, so ask the scheduler itself
lpstat -r 2>/dev/null | grep -q 'is running' || cupsd
for i in 1 2 3 4 5 6 7 8 9 10; do lpstat -r 2>/dev/null | grep -q 'is running' && break; sleep 1; done
lpadmin -p PDF -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd -E
lpadmin -d PDF
