#!/usr/bin/python3
"""Stand-in for the host's fonts: ExportPng asks the system for the families "Arial" and
"Consolas", and the PDF grid for "Consolas", which this machine lacks. Installs renamed copies of
Debian's DejaVu fonts under those family names where SixLabors.Fonts and PdfSharpCore look for
system fonts. Needs Debian's fonts-dejavu-core and python3-fonttools; run with /usr/bin/python3."""
import os
from fontTools.ttLib import TTFont

SOURCE = "/usr/share/fonts/truetype/dejavu"
TARGET = "/usr/local/share/fonts/truetype/stand-in"
COPIES = [
    ("DejaVuSans.ttf", "Arial", "Regular"),
    ("DejaVuSans-Bold.ttf", "Arial", "Bold"),
    ("DejaVuSansMono.ttf", "Consolas", "Regular"),
    ("DejaVuSansMono-Bold.ttf", "Consolas", "Bold"),
]

os.makedirs(TARGET, exist_ok=True)
for source, family, style in COPIES:
    font = TTFont(os.path.join(SOURCE, source))
    full = family if style == "Regular" else f"{family} {style}"
    names = {1: family, 2: style, 4: full, 6: full.replace(" ", "-"), 16: family, 17: style}
    table = font["name"]
    for record in list(table.names):
        if record.nameID in names:
            table.removeNames(nameID=record.nameID)
    for name_id, value in names.items():
        table.setName(value, name_id, 3, 1, 0x409)
        table.setName(value, name_id, 1, 0, 0)
    target = os.path.join(TARGET, f"{full.replace(' ', '-')}.ttf")
    font.save(target)
    print("installed", target)
