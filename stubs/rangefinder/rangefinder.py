#!/usr/bin/env python3
# Stand-in for a Bluetooth laser rangefinder (or the i5000 blind-well meter) on its serial link: run
# on the far end of a socat pseudo-terminal, it sends one reading of the given instrument every
# --interval seconds, in the layout 008's FrmBlueTooth reads for it:
#
#   TrimbleLa1ka    $PTNL,<slope>,M,<azimuth>,D,<horizontal>,<inclination>,D*hh
#   LaserCraftPlci  D,PL,<slope>,<azimuth>,D,<horizontal>,<inclination>,D*hh
#   LeiKaPltit      DIST_A,HV,<horizontal>,M,<azimuth>,D,<inclination>,D,<slope>,M*hh
#   TruPulse360B    $PLTIT,HV,<horizontal>,M,<azimuth>,D,<inclination>,D,<slope>,M*hh
#                   (and $PLTIT,HT,<height>,M*hh after it with --height)
#   LeicaDISTO      GSI words: 31..00+<slope mm> 22..03+<inclination 1e-5 deg> 32..00+<horizontal mm>
#   i5000           <frequency>,<current>,<depth>,<field strength>,<phase>#  (in two parts, 0.5 s apart)
#
# Lines end with CR LF; hh is the XOR of the characters before '*' (after a leading '$').
#
#   socat pty,link=COM8,raw,echo=0 SYSTEM:'python3 stubs/rangefinder/rangefinder.py --model TruPulse360B --slope 125.4 --azimuth 47.5 --inclination 3.2'
#
# (in socat's address a ':' or ',' of the command is written '\:' or '\,').
import argparse
import math
import random
import sys
import time

MODELS = ["TrimbleLa1ka", "LaserCraftPlci", "LeiKaPltit", "TruPulse360B", "LeicaDISTO", "i5000"]


def checked(body):
    x = 0
    for c in body.lstrip("$").encode("ascii"):
        x ^= c
    return "%s*%02X\r\n" % (body, x)


def gsi(word, value, unit):
    return "%s..0%s%s%08d" % (word, unit, "+" if value >= 0 else "-", abs(value))


def reading(a):
    hd = a.slope * math.cos(math.radians(a.inclination))
    sd, az, inc = "%.2f" % a.slope, "%.1f" % a.azimuth, "%.1f" % a.inclination
    if a.model == "TrimbleLa1ka":
        return [checked("$PTNL,%s,M,%s,D,%.2f,%s,D" % (sd, az, hd, inc))]
    if a.model == "LaserCraftPlci":
        return [checked("D,PL,%s,%s,D,%.2f,%s,D" % (sd, az, hd, inc))]
    if a.model in ("LeiKaPltit", "TruPulse360B"):
        head = "DIST_A" if a.model == "LeiKaPltit" else "$PLTIT"
        lines = checked("%s,HV,%.2f,M,%s,D,%s,D,%s,M" % (head, hd, az, inc, sd))
        if a.height is not None and a.model == "TruPulse360B":
            lines += checked("$PLTIT,HT,%.2f,M" % a.height)
        return [lines]
    if a.model == "LeicaDISTO":
        return [" ".join([gsi("31", round(a.slope * 1000), 0), gsi("22", round(a.inclination * 100000), 3),
                          gsi("32", round(hd * 1000), 0)]) + "\r\n"]
    record = "%d,%d,%d,%d,%d#" % (a.frequency, a.current, a.depth, a.field, a.phase)
    return [record[:len(record) // 2], record[len(record) // 2:]]


def garbled(parts):
    noise = random.Random(7)
    text = "".join(parts)
    body = "".join(chr(noise.choice(range(0x41, 0x7B))) for _ in text.rstrip("\r\n#"))
    return [body + text[len(text.rstrip("\r\n#")):]]


def main():
    p = argparse.ArgumentParser(description="Stand-in Bluetooth rangefinder: writes readings to stdout.")
    p.add_argument("--model", choices=MODELS, required=True)
    p.add_argument("--slope", type=float, default=125.4, help="slope distance, m")
    p.add_argument("--azimuth", type=float, default=47.5, help="degrees")
    p.add_argument("--inclination", type=float, default=3.2, help="degrees")
    p.add_argument("--height", type=float, help="TruPulse360B: also send an HT (height) sentence, m")
    p.add_argument("--frequency", type=int, default=1024, help="i5000")
    p.add_argument("--current", type=int, default=350, help="i5000")
    p.add_argument("--depth", type=int, default=1250, help="i5000")
    p.add_argument("--field", type=int, default=87, help="i5000")
    p.add_argument("--phase", type=int, default=45, help="i5000")
    p.add_argument("--interval", type=float, default=1.0, help="seconds between readings")
    p.add_argument("--count", type=int, default=0, help="readings to send (0: until stopped)")
    p.add_argument("--garble", type=int, default=0, help="send the Nth reading as line noise")
    a = p.parse_args()
    out = sys.stdout.buffer
    n = 0
    while a.count == 0 or n < a.count:
        n += 1
        parts = reading(a)
        if n == a.garble:
            parts = garbled(parts)
        for i, part in enumerate(parts):
            if i:
                time.sleep(0.5)
            out.write(part.encode("ascii"))
            out.flush()
        time.sleep(a.interval)


if __name__ == "__main__":
    main()
