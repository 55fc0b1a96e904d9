"""Stands for Microsoft SQL Server's wire protocol, TDS 7.4, as far as Mono's System.Data.SqlClient uses it:
packets, the prelogin and login answers, the tokens of a reply (column metadata, rows, DONE counts,
errors, transaction changes) and the typed values of RPC parameters and bulk-load rows."""
import datetime
import decimal
import re
import struct
import uuid

# packet types
SQL_BATCH, RPC, REPLY, ATTENTION, BULK_LOAD, TRANS_MGR, LOGIN7, PRELOGIN = 1, 3, 4, 6, 7, 14, 16, 18
# DONE status bits and the commands they report
DONE_MORE, DONE_ERROR, DONE_COUNT, DONE_ATTN = 0x01, 0x02, 0x10, 0x20
CMD_SELECT, CMD_INSERT, CMD_DELETE, CMD_UPDATE = 0xC1, 0xC3, 0xC4, 0xC5
# type codes
INTN, BITN, DECIMALN, NUMERICN, FLTN, MONEYN, DATETIMN = 0x26, 0x68, 0x6A, 0x6C, 0x6D, 0x6E, 0x6F
DATEN, TIMEN, DATETIME2N, DATETIMEOFFSETN, GUID = 0x28, 0x29, 0x2A, 0x2B, 0x24
NVARCHAR, NCHAR, VARCHAR, CHAR, VARBINARY, BINARY = 0xE7, 0xEF, 0xA7, 0xAF, 0xA5, 0xAD
TEXT, NTEXT, IMAGE = 0x23, 0x63, 0x22
FIXED = {0x1F: 0, 0x30: 1, 0x32: 1, 0x34: 2, 0x38: 4, 0x7F: 8, 0x3A: 4, 0x3B: 4, 0x3C: 8, 0x3D: 8, 0x3E: 8, 0x7A: 4}
PLP_MAX = 0xFFFF
COLLATION = bytes([0x09, 0x04, 0xD0, 0x00, 0x34])  # SQL_Latin1_General_CP1_CI_AS
EPOCH_1900 = datetime.datetime(1900, 1, 1)
EPOCH_0001 = datetime.date(1, 1, 1)


def read_message(sock):
    """Reads the packets of one message; returns (type, status of the first packet, payload) or None at EOF."""
    payload, first_status, mtype = bytearray(), None, None
    while True:
        head = _recv(sock, 8)
        if head is None:
            return None
        mtype, status, length = head[0], head[1], struct.unpack('>H', head[2:4])[0]
        first_status = status if first_status is None else first_status
        body = _recv(sock, length - 8)
        if body is None:
            return None
        payload += body
        if status & 0x01:
            return mtype, first_status, bytes(payload)


def _recv(sock, n):
    buf = bytearray()
    while len(buf) < n:
        chunk = sock.recv(n - len(buf))
        if not chunk:
            return None
        buf += chunk
    return bytes(buf)


def send_message(sock, payload, packet_size, mtype=REPLY):
    step = packet_size - 8
    chunks = [payload[i:i + step] for i in range(0, len(payload), step)] or [b'']
    out = bytearray()
    for i, chunk in enumerate(chunks):
        last = i == len(chunks) - 1
        out += struct.pack('>BBHHBB', mtype, 1 if last else 0, len(chunk) + 8, 0, (i + 1) % 256, 0) + chunk
    sock.sendall(out)


# ---------------------------------------------------------------- prelogin and login

def prelogin_reply():
    """Version 15.0.2000, encryption not supported (the client then sends its login in the clear), no MARS."""
    options = [(0, bytes([15, 0, 0x07, 0xD0, 0, 0])), (1, bytes([2])), (2, bytes([0])), (4, bytes([0]))]
    head_len = 5 * len(options) + 1
    head, data = bytearray(), bytearray()
    for token, value in options:
        head += struct.pack('>BHH', token, head_len + len(data), len(value))
        data += value
    return bytes(head + b'\xff' + data)


def parse_login7(payload):
    """Returns the packet size the client asks for and the user and database it names."""
    packet_size = struct.unpack_from('<I', payload, 8)[0]

    def field(offset):
        ib, cch = struct.unpack_from('<HH', payload, offset)
        return payload[ib:ib + 2 * cch].decode('utf-16-le')
    return packet_size, field(40), field(68)


def login_reply(packet_size, database):
    t = Tokens()
    t.envchange(1, _bvarchar(database or 'master'), _bvarchar('master'))
    t.envchange(7, bytes([5]) + COLLATION, b'\x00')
    t.envchange(4, _bvarchar(str(packet_size)), _bvarchar('4096'))
    name = _bvarchar('Microsoft SQL Server')
    body = b'\x01' + bytes([0x74, 0, 0, 0x04]) + name + bytes([15, 0, 0x07, 0xD0])
    t.buf += b'\xad' + struct.pack('<H', len(body)) + body
    t.done(0, 0, None)
    return t


def _bvarchar(s):
    b = s.encode('utf-16-le')
    return bytes([len(s)]) + b


def _usvarchar(s):
    return struct.pack('<H', len(s)) + s.encode('utf-16-le')


# ---------------------------------------------------------------- column types of replies

class Column:
    """A result column: name, TDS type code, and its length / precision / scale."""
    def __init__(self, name, tds_type, length=0, precision=0, scale=0, identity=False):
        self.name, self.type, self.length = name, tds_type, length
        self.precision, self.scale, self.identity = precision, scale, identity


def column_for(name, decl, identity=False):
    """A column of the SQL Server type named in the schema (int, nvarchar(50), money, datetime, ...)."""
    d = (decl or '').lower().replace(' ', '')
    base = d.split('(')[0]
    args = d[len(base) + 1:-1].split(',') if '(' in d else []
    if base in ('int', 'integer'):
        return Column(name, INTN, 4, identity=identity)
    if base in ('bigint', 'smallint', 'tinyint'):
        return Column(name, INTN, {'bigint': 8, 'smallint': 2, 'tinyint': 1}[base])
    if base == 'bit':
        return Column(name, BITN, 1)
    if base in ('money', 'smallmoney'):
        return Column(name, MONEYN, 8)
    if base in ('decimal', 'numeric'):
        p = int(args[0]) if args else 18
        return Column(name, DECIMALN, 17, p, int(args[1]) if len(args) > 1 else 0)
    if base in ('float', 'real', 'double'):
        return Column(name, FLTN, 8)
    if base in ('datetime', 'smalldatetime', 'date', 'datetime2'):
        return Column(name, DATETIMN, 8)
    if base in ('varbinary', 'binary', 'image', 'blob'):
        return Column(name, VARBINARY, PLP_MAX)
    if base in ('nvarchar', 'varchar', 'nchar', 'char') and args and 0 < int(args[0]) <= 4000:
        return Column(name, NVARCHAR, 2 * int(args[0]))
    return Column(name, NVARCHAR, PLP_MAX)  # ntext, text, nvarchar(max), uniqueidentifier, unknown


def column_from_values(name, values):
    """The type of an expression column, from the values SQLite gives for it."""
    vals = [v for v in values if v is not None]
    if vals and all(isinstance(v, int) for v in vals):
        return Column(name, INTN, 8 if any(abs(v) >= 2 ** 31 for v in vals) else 4)
    if vals and all(isinstance(v, (int, float)) for v in vals):
        return Column(name, FLTN, 8)
    if vals and all(isinstance(v, bytes) for v in vals):
        return Column(name, VARBINARY, PLP_MAX)
    if all(len(str(v)) <= 4000 for v in vals):
        return Column(name, NVARCHAR, 8000)
    return Column(name, NVARCHAR, PLP_MAX)


def type_info(c):
    if c.type in (INTN, BITN, FLTN, MONEYN, DATETIMN):
        return bytes([c.type, c.length])
    if c.type == DECIMALN:
        return bytes([c.type, 17, c.precision, c.scale])
    if c.type == VARBINARY:
        return bytes([c.type]) + struct.pack('<H', c.length)
    return bytes([c.type]) + struct.pack('<H', c.length) + COLLATION


# ---------------------------------------------------------------- values: text form of dates

DATE_FORMATS = ('%Y-%m-%d %H:%M:%S.%f', '%Y-%m-%d %H:%M:%S', '%Y-%m-%d %H:%M', '%Y-%m-%d', '%Y-%m-%dT%H:%M:%S.%f',
                '%Y-%m-%dT%H:%M:%S', '%Y/%m/%d %H:%M:%S', '%Y/%m/%d %H:%M', '%Y/%m/%d', '%m/%d/%Y %H:%M:%S',
                '%m/%d/%Y %I:%M:%S %p', '%m/%d/%Y %H:%M', '%m/%d/%Y', '%Y%m%d')


def date_of_text(s):
    """The date a whole text stands for, when it has the form of one (a four-digit year first or last)."""
    if re.match(r'^(\d{4}[-/]\d{1,2}[-/]\d{1,2}|\d{1,2}/\d{1,2}/\d{4})([ T]|$)', s):
        return parse_date(s)
    return None


def parse_date(s):
    """A date in one of the forms SQL Server reads under us_english (ymd, mdy); None if it is no date."""
    s = s.strip()
    if not s:
        return EPOCH_1900  # SQL Server reads '' as 1900-01-01
    for f in DATE_FORMATS:
        try:
            return datetime.datetime.strptime(s, f)
        except ValueError:
            pass
    return None


def date_text(d):
    """The form dates are stored in on SQLite: sortable text, milliseconds only when there are any."""
    if not isinstance(d, datetime.datetime):
        d = datetime.datetime(d.year, d.month, d.day)
    text = d.strftime('%Y-%m-%d %H:%M:%S')
    return text + '.%03d' % (d.microsecond // 1000) if d.microsecond // 1000 else text


# ---------------------------------------------------------------- reply tokens

class Tokens:
    def __init__(self):
        self.buf = bytearray()

    def envchange(self, kind, new, old):
        body = bytes([kind]) + new + old
        self.buf += b'\xe3' + struct.pack('<H', len(body)) + body

    def done(self, status, cmd, count, token=0xFD):
        if count is not None:
            status |= DONE_COUNT
        self.buf += struct.pack('<BHHQ', token, status, cmd, count or 0)

    def error(self, number, message, severity=16):
        body = (struct.pack('<iBB', number, 1, severity) + _usvarchar(message) + _bvarchar('sqlserver-stand-in')
                + _bvarchar('') + struct.pack('<i', 1))
        self.buf += b'\xaa' + struct.pack('<H', len(body)) + body

    def return_status(self, value):
        self.buf += b'\x79' + struct.pack('<i', value)

    def colmetadata(self, columns):
        self.buf += b'\x81' + struct.pack('<H', len(columns))
        for c in columns:
            flags = 0x01 | (0x10 if c.identity else 0x08)  # nullable; identity or updatable
            self.buf += struct.pack('<IH', 0, flags) + type_info(c) + _bvarchar(c.name)

    def row(self, columns, values):
        self.buf += b'\xd1'
        for c, v in zip(columns, values):
            self.buf += encode_value(c, v)


def encode_value(c, v):
    if v is None:
        if c.type in (NVARCHAR, VARBINARY):
            return b'\xff' * 8 if c.length == PLP_MAX else b'\xff\xff'
        return b'\x00'
    if c.type == INTN:
        v = int(float(v)) if isinstance(v, (str, float)) else int(v)
        return bytes([c.length]) + v.to_bytes(c.length, 'little', signed=True)
    if c.type == BITN:
        return b'\x01' + bytes([1 if v not in (0, '0', 'False', 'false') else 0])
    if c.type == FLTN:
        return b'\x08' + struct.pack('<d', float(v))
    if c.type == MONEYN:
        n = int((decimal.Decimal(str(v)) * 10000).quantize(decimal.Decimal(1), decimal.ROUND_HALF_UP))
        return b'\x08' + struct.pack('<iI', n >> 32, n & 0xFFFFFFFF)
    if c.type == DECIMALN:
        n = int((decimal.Decimal(str(v)) * 10 ** c.scale).quantize(decimal.Decimal(1), decimal.ROUND_HALF_UP))
        return b'\x11' + (b'\x01' if n >= 0 else b'\x00') + abs(n).to_bytes(16, 'little')
    if c.type == DATETIMN:
        d = v if isinstance(v, datetime.datetime) else parse_date(str(v))
        if d is None:
            raise ValueError('Conversion failed when converting date and/or time from character string.')
        delta = d - EPOCH_1900
        ticks = round((delta.seconds + delta.microseconds / 1e6) * 300)
        return b'\x08' + struct.pack('<iI', delta.days, ticks)
    if c.type == VARBINARY:
        data = v if isinstance(v, bytes) else str(v).encode('utf-8')
    else:
        data = (v if isinstance(v, str) else _text_of(v)).encode('utf-16-le')
    if c.length != PLP_MAX:
        return struct.pack('<H', len(data)) + data
    return struct.pack('<Q', len(data)) + (struct.pack('<I', len(data)) + data if data else b'') + b'\x00' * 4


def _text_of(v):
    if isinstance(v, float) and v.is_integer():
        return str(int(v))
    return v.decode('utf-8', 'replace') if isinstance(v, bytes) else str(v)


# ---------------------------------------------------------------- reading typed values (RPC, bulk load)

class Reader:
    def __init__(self, data, pos=0):
        self.data, self.pos = data, pos

    def take(self, n):
        b = self.data[self.pos:self.pos + n]
        self.pos += n
        return b

    def u8(self):
        return self.take(1)[0]

    def unpack(self, fmt):
        return struct.unpack('<' + fmt, self.take(struct.calcsize('<' + fmt)))[0]

    def bvarchar(self):
        return self.take(2 * self.u8()).decode('utf-16-le')

    def skip_all_headers(self):
        total = struct.unpack_from('<I', self.data, self.pos)[0]
        self.pos += total

    def type_info(self):
        """Reads a TYPE_INFO; returns (type, length, precision, scale)."""
        t = self.u8()
        if t in FIXED:
            return t, FIXED[t], 0, 0
        if t in (DECIMALN, NUMERICN, 0x37, 0x3F):
            return (t,) + tuple(self.take(3))
        if t in (TIMEN, DATETIME2N, DATETIMEOFFSETN):
            return t, 0, 0, self.u8()
        if t == DATEN:
            return t, 3, 0, 0
        if t in (INTN, BITN, FLTN, MONEYN, DATETIMN, GUID):
            return t, self.u8(), 0, 0
        if t in (TEXT, NTEXT, IMAGE):
            length = self.unpack('I')
            if t != IMAGE:
                self.take(5)
            return t, length, 0, 0
        length = self.unpack('H')
        if t in (NVARCHAR, NCHAR, VARCHAR, CHAR):
            self.take(5)
        return t, length, 0, 0

    def value(self, info):
        """Reads one value of the given TYPE_INFO as what SQLite stores: int, float, str (dates as text) or bytes."""
        t, length, precision, scale = info
        if t in FIXED:
            raw = self.take(length)
            return _fixed(t, raw) if length else None
        if t in (TEXT, NTEXT, IMAGE):
            n = self.unpack('i')
            if n == -1:
                return None
            return _bytes_as(t, self.take(n))
        if length == PLP_MAX and t in (NVARCHAR, VARCHAR, VARBINARY, NCHAR, CHAR, BINARY):
            total = self.unpack('Q')
            if total == 0xFFFFFFFFFFFFFFFF:
                return None
            data = bytearray()
            while True:
                n = self.unpack('I')
                if n == 0:
                    break
                data += self.take(n)
            return _bytes_as(t, bytes(data))
        if t in (NVARCHAR, NCHAR, VARCHAR, CHAR, VARBINARY, BINARY):
            n = self.unpack('H')
            return None if n == 0xFFFF else _bytes_as(t, self.take(n))
        n = self.u8()
        if n == 0:
            return None
        raw = self.take(n)
        if t == INTN:
            return int.from_bytes(raw, 'little', signed=True)
        if t == BITN:
            return raw[0]
        if t == FLTN:
            return struct.unpack('<f' if n == 4 else '<d', raw)[0]
        if t == MONEYN:
            return _fixed(0x7A if n == 4 else 0x3C, raw)
        if t == DATETIMN:
            return _fixed(0x3A if n == 4 else 0x3D, raw)
        if t in (DECIMALN, NUMERICN, 0x37, 0x3F):
            d = decimal.Decimal(int.from_bytes(raw[1:], 'little')).scaleb(-scale)
            return float(d if raw[0] else -d)
        if t == GUID:
            return str(uuid.UUID(bytes_le=raw)).upper()
        if t == DATEN:
            return date_text(EPOCH_0001 + datetime.timedelta(days=int.from_bytes(raw, 'little')))
        if t == TIMEN:
            return str(_time_of(raw, scale))
        if t in (DATETIME2N, DATETIMEOFFSETN):
            tlen = {0: 3, 1: 3, 2: 3, 3: 4, 4: 4, 5: 5, 6: 5, 7: 5}[scale]
            day = EPOCH_0001 + datetime.timedelta(days=int.from_bytes(raw[tlen:tlen + 3], 'little'))
            d = datetime.datetime(day.year, day.month, day.day) + _time_of(raw[:tlen], scale)
            if t == DATETIMEOFFSETN:
                d += datetime.timedelta(minutes=struct.unpack('<h', raw[tlen + 3:tlen + 5])[0])
            return date_text(d)
        raise ValueError('type 0x%02X is not supported by the stand-in' % t)


def _time_of(raw, scale):
    return datetime.timedelta(microseconds=int.from_bytes(raw, 'little') * 10 ** (6 - scale) if scale <= 6
                              else int.from_bytes(raw, 'little') // 10 ** (scale - 6))


def _fixed(t, raw):
    if t in (0x30, 0x32):
        return raw[0]
    if t in (0x34, 0x38, 0x7F):
        return int.from_bytes(raw, 'little', signed=True)
    if t == 0x3B:
        return struct.unpack('<f', raw)[0]
    if t == 0x3E:
        return struct.unpack('<d', raw)[0]
    if t == 0x7A:
        return struct.unpack('<i', raw)[0] / 10000.0
    if t == 0x3C:
        hi, lo = struct.unpack('<iI', raw)
        return float(decimal.Decimal((hi << 32) | lo) / 10000)
    if t == 0x3A:
        days, minutes = struct.unpack('<HH', raw)
        return date_text(EPOCH_1900 + datetime.timedelta(days=days, minutes=minutes))
    if t == 0x3D:
        days, ticks = struct.unpack('<iI', raw)
        ms = round(ticks * 10 / 3)
        return date_text(EPOCH_1900 + datetime.timedelta(days=days, milliseconds=ms))
    return None


def _bytes_as(t, raw):
    if t in (NVARCHAR, NCHAR, NTEXT):
        return raw.decode('utf-16-le')
    if t in (VARCHAR, CHAR, TEXT):
        return raw.decode('cp1252', 'replace')
    return raw
