#!/usr/bin/env python3
"""Stand-in for the camera, for tests and tries: no camera is attached here, and the device is not
rebuilt. It answers the camera's serial protocol as SerialCommunication uses it, on a pty.

    python3 stubs/camera.py COM1 [options]

opens a pty, links its slave as COM1 in the current folder (Mono opens "COM1" there; load
stubs/ptyserial.so with LD_PRELOAD in the program) and keeps a slave descriptor of its own open,
so bytes wait across the program's close and reopen of the port. Bytes that arrive while the
program's port is at another rate than the camera's are lost, as on a real line.
Exposures last their time in milliseconds and make images of a sky with a few stars; each image
sent is written beside the link too (COM1.raw), as 16-bit little-endian pixels. After "P" it acts
as the boot loader, and writes the firmware it takes beside the link (COM1.bin)."""
import argparse, os, pty, random, select, struct, sys, termios, time, tty
from functools import reduce

RATES = [9600, 19200, 38400, 57600, 115200, 230400, 460800]
SPEEDS = {getattr(termios, "B%d" % rate): rate for rate in RATES}
COMMAND_LENGTHS = dict(zip(b"EBTtASUXDFVrgP", [1, 2, 6, 2, 1, 6, 2, 1, 1, 1, 1, 1, 2, 1]))
WIDTH, HEIGHT, BIAS, NOISE = 640, 480, 100, 3


class Camera:
    def __init__(self, options):
        self.options = options
        self.master, self.slave = pty.openpty()
        tty.setraw(self.slave)
        if os.path.lexists(options.link):
            os.remove(options.link)
        os.symlink(os.ttyname(self.slave), options.link)
        self.rate, self.version = options.baud, options.version
        self.sky = random.Random(options.seed)
        # (x, y, ADU per second at the peak), away from the edges.
        self.stars = [(self.sky.uniform(40, WIDTH - 40), self.sky.uniform(40, HEIGHT - 40), self.sky.uniform(2000, 20000))
                      for i in range(5)]
        self.received = bytearray()
        self.await_test = self.reports = self.bad_packet_sent = self.check_sum_lost = False
        self.exposure = self.packets = self.image = None
        self.frame, self.centroid = [], (0.0, 0.0)
        self.sub_frame = (4, 4, 31)
        self.heater = self.chop = 0

    def send(self, data):
        while data:
            data = data[os.write(self.master, data):]

    def port_rate(self):
        return SPEEDS.get(termios.tcgetattr(self.slave)[5])

    def run(self):
        while True:
            timeout = None
            if self.exposure:
                timeout = max(0.001, min(self.exposure["tick"], self.exposure["end"]) - time.time())
            if select.select([self.master], [], [], timeout)[0]:
                data = os.read(self.master, 65536)
                if self.port_rate() == self.rate:
                    self.received += data
            self.expose()
            self.answer()

    def answer(self):
        while self.received:
            first = self.received[0]
            if self.await_test and b"Test".startswith(bytes(self.received[:4])):
                if len(self.received) < 4:
                    return
                del self.received[:4]
                self.await_test = False
                self.send(b"TestOk")
                continue
            if self.packets is not None and first in b"KRS":  # The program's answers to a packet.
                del self.received[0]
                if first == ord("S"):
                    self.packets = None
                    continue
                if first == ord("K"):
                    self.packet += 1
                self.send_packet()
                continue
            length = COMMAND_LENGTHS.get(first)
            if length is None:  # Not a command: dropped.
                del self.received[0]
                continue
            if len(self.received) <= length:
                return
            command, check_sum = bytes(self.received[:length]), self.received[length]
            del self.received[:length + 1]
            expected = reduce(lambda s, b: (s ^ (~b & 0xFF)) & 0x7F, command, 0)
            self.send(bytes([expected]))  # Differs from a wrong check sum, so the program retries.
            if check_sum == expected:
                self.command(command)

    def command(self, command):
        name = chr(command[0])
        if name == "E":
            self.send(b"O")
        elif name == "B":
            self.rate = RATES[command[1] - ord("0")]
            self.await_test = True
        elif name == "T":
            now = time.time()
            self.exposure = {"start": now, "tick": now + 0.16, "end": now + ((command[1] << 16) + (command[2] << 8) + command[3]) / 1000.0,
                             "binning": command[4], "light": command[5]}
        elif name == "t":
            self.reports = command[1] != 0
        elif name == "A":
            if self.exposure:
                self.exposure["end"] = time.time()
        elif name == "S":
            self.sub_frame = struct.unpack(">HHB", command[1:])
        elif name == "U":
            self.chop = command[1]
        elif name == "X":
            if self.image is not None:
                self.packets, self.packet = self.image, 0
                self.send_packet()
        elif name == "D":
            self.send(struct.pack(">ff", *self.centroid))
        elif name == "F":
            brightest = self.frame.index(max(self.frame)) if self.frame else 0
            self.send(struct.pack(">HH", brightest % WIDTH, brightest // WIDTH))
        elif name == "V":
            self.send(struct.pack(">H", self.version))
        elif name == "r":
            self.send(self.options.serial.encode())
        elif name == "g":
            self.heater = command[1]
        elif name == "P":
            self.boot_loader()
            self.rate, self.received = self.options.baud, bytearray()

    def boot_loader(self):
        """Talks at 9600 once the program has reopened the port: "#", then "5" gets the version, "N"
        leaves, "Y" takes the firmware until the bytes stop. Its version is the 2 bytes at 1536."""
        while self.port_rate() != 9600:
            time.sleep(0.01)
        self.send(self.options.boot_char.encode())
        firmware = None
        while firmware is None or select.select([self.master], [], [], 0.5)[0]:
            data = os.read(self.master, 65536)
            if firmware is not None:
                firmware += data
                continue
            for i, byte in enumerate(data):
                if byte == ord("5"):
                    self.send(struct.pack(">H", self.version))
                elif byte == ord("N"):
                    return
                elif byte == ord("Y"):
                    firmware = bytearray(data[i + 1:])
                    break
        with open(self.options.link + ".bin", "wb") as binary:
            binary.write(firmware)
        self.version = struct.unpack(">H", firmware[1536:1538])[0]

    def expose(self):
        exposure, now = self.exposure, time.time()
        if not exposure or self.received:  # No status byte while a command is coming in.
            return
        if now >= exposure["end"]:
            self.exposure = None
            if self.reports:
                self.send(b"R")
            self.read_out(exposure, now - exposure["start"])
            if self.reports:
                self.send(b"D")
        elif now >= exposure["tick"]:
            exposure["tick"] += 0.16
            if self.reports:
                self.send(b"E")

    def pixels(self, x0, y0, width, height, seconds, light):
        """Rows of full-frame pixels: the bias with noise, and in light frames the stars."""
        rows = [[BIAS + int(round(self.sky.gauss(0, NOISE))) for x in range(width)] for y in range(height)]
        for star_x, star_y, peak in self.stars if light else []:
            for y in range(max(y0, int(star_y) - 4), min(y0 + height, int(star_y) + 6)):
                for x in range(max(x0, int(star_x) - 4), min(x0 + width, int(star_x) + 6)):
                    rows[y - y0][x - x0] += int(peak * seconds * 2.0 ** (-((x - star_x) ** 2 + (y - star_y) ** 2) / 2.0))
        return rows

    def read_out(self, exposure, seconds):
        binning, light = exposure["binning"], exposure["light"]
        if binning == 0:
            rows, packet_bytes = self.pixels(0, 0, WIDTH, HEIGHT, seconds, light), 8192
            self.frame = [min(value, 65535) for row in rows for value in row]
        elif binning == 1:
            rows, packet_bytes = self.pixels(64, 0, 512, HEIGHT, seconds, light), 8192
        elif binning == 2:
            full = self.pixels(0, 0, WIDTH, HEIGHT, seconds, light)
            rows = [[full[y][x] + full[y][x + 1] + full[y + 1][x] + full[y + 1][x + 1] for x in range(0, WIDTH, 2)]
                    for y in range(0, HEIGHT, 2)]
            packet_bytes = 2048
        else:
            start_x, start_y, size = self.sub_frame
            rows, packet_bytes = self.pixels(start_x, start_y, size, size, seconds, light), size * 2
            weights = [(x, y, max(value - BIAS - 5 * NOISE, 0)) for y, row in enumerate(rows) for x, value in enumerate(row)]
            total = sum(w for x, y, w in weights) or 1
            self.centroid = (start_x + sum(x * w for x, y, w in weights) / total, start_y + sum(y * w for x, y, w in weights) / total)
        values = [min(value, 65535) for row in rows for value in row]
        data = struct.pack("<%dH" % len(values), *values)
        with open(self.options.link + ".raw", "wb") as raw:
            raw.write(data)
        self.image = [data[i:i + packet_bytes] for i in range(0, len(data), packet_bytes)]

    def send_packet(self):
        if self.packet == len(self.packets):
            self.packets = None
            return
        if self.packet >= self.options.silent_from:
            return
        data = self.packets[self.packet]
        check_sum = reduce(lambda s, b: s ^ b, data, 0)
        if self.packet == self.options.bad_packet and not self.bad_packet_sent:
            self.bad_packet_sent = True
            check_sum ^= 1
        if self.packet == self.options.lost_check_sum and not self.check_sum_lost:
            self.check_sum_lost = True
            self.send(data)
            return
        self.send(data + bytes([check_sum]))


if __name__ == "__main__":
    parser = argparse.ArgumentParser(description=__doc__, formatter_class=argparse.RawDescriptionHelpFormatter)
    parser.add_argument("link", help="the name of the link to the pty, e.g. COM1")
    parser.add_argument("--baud", type=int, default=115200, help="the camera's rate at start")
    parser.add_argument("--version", type=lambda text: int(text, 0), default=0x0115, help="firmware version (bit 15: test build)")
    parser.add_argument("--serial", default="SN00012345", help="serial number, at least 10 characters")
    parser.add_argument("--seed", type=int, default=1, help="seed of the sky and the noise")
    parser.add_argument("--bad-packet", type=int, default=-1, help="send this image packet once with a wrong check sum")
    parser.add_argument("--lost-check-sum", type=int, default=-1, help="send this image packet once without its check sum")
    parser.add_argument("--silent-from", type=int, default=sys.maxsize, help="send no image packet from this one on")
    parser.add_argument("--boot-char", default="#", help="the boot loader's first character")
    Camera(parser.parse_args()).run()
