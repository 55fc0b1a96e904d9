#!/usr/bin/env python3
"""SQL Server stand-in: stands for the Microsoft SQL Server the business and gather layers talk to through
System.Data.SqlClient. It listens on 127.0.0.1 on the given port, speaks TDS (tds.py) and runs the T-SQL it
is sent on an SQLite database file (tsql.py rewrites it). A database file that is missing or empty is
created from the given schema files (T-SQL CREATE TABLE scripts) first.

    python3 stubs/sqlserver/sqlserver.py PORT DBFILE [SCHEMA.sql ...] [-v]

-v (or the environment variable SQLSERVER_STANDIN_VERBOSE=1) prints each statement and its SQLite form.

Each connection gets its own SQLite connection; transactions (begin / commit / rollback requests and
BEGIN TRAN / COMMIT / ROLLBACK in batches) are SQLite transactions. SqlBulkCopy (insert bulk) is served."""
import argparse
import datetime
import os
import re
import socketserver
import sqlite3
import sys
import threading
import uuid

import tds
import tsql
from tds import Tokens, Reader

VERBOSE = False
SCHEMA = {}            # table -> [(column, declared type, is identity)], read back from SQLite
SCHEMA_LOCK = threading.Lock()


def connect(path):
    db = sqlite3.connect(path, timeout=5, isolation_level=None, check_same_thread=False)
    db.create_function('getdate', 0, lambda: tds.date_text(datetime.datetime.now()))
    db.create_function('isnull', 2, lambda a, b: b if a is None else a)
    db.create_function('newid', 0, lambda: str(uuid.uuid4()).upper())
    return db


def load_schema(db):
    with SCHEMA_LOCK:
        SCHEMA.clear()
        for (table,) in db.execute("select name from sqlite_master where type='table'").fetchall():
            cols = db.execute('pragma table_info("%s")' % table).fetchall()
            SCHEMA[table.lower()] = [(c[1], c[2], c[5] == 1 and c[2].upper() == 'INTEGER') for c in cols]


def sql_error(e):
    """(number, message) of SQL Server's error for an SQLite error; the stand-in's own errors carry theirs."""
    m = str(e)
    for pattern, number, text in ((r'no such table: (\S+)', 208, "Invalid object name '%s'."),
                                  (r'no such column: (\S+)', 207, "Invalid column name '%s'."),
                                  (r'UNIQUE constraint failed: (\S+)', 2627, 'Violation of UNIQUE KEY constraint: %s.'),
                                  (r'NOT NULL constraint failed: (\S+)', 515, "Cannot insert the value NULL into column '%s'."),
                                  (r'(near .*): syntax error', 102, 'Incorrect syntax %s.'),
                                  (r'(database is locked)', 1222, 'Lock request time out period exceeded (%s).')):
        found = re.search(pattern, m)
        if found:
            return number, text % found.group(1)
    return getattr(e, 'number', 50000), m


class Session(socketserver.BaseRequestHandler):
    def setup(self):
        self.packet_size = 4096
        self.db = connect(self.server.db_path)
        self.tran = 0          # descriptor of the open transaction, 0 when none
        self.bulk = None       # table of a pending insert bulk
        self.fmtonly = False

    def finish(self):
        self.db.close()

    def handle(self):
        while True:
            msg = tds.read_message(self.request)
            if msg is None:
                return
            mtype, status, payload = msg
            if status & 0x08 and self.tran:   # a pooled connection is reset: its transaction ends
                self.end_tran('ROLLBACK')
            t = Tokens()
            if mtype == tds.PRELOGIN:
                tds.send_message(self.request, tds.prelogin_reply(), self.packet_size)
                continue
            if mtype == tds.LOGIN7:
                size, user, database = tds.parse_login7(payload)
                t = tds.login_reply(size, database)
                tds.send_message(self.request, bytes(t.buf), self.packet_size)
                self.packet_size = size
                continue
            try:
                if mtype == tds.SQL_BATCH:
                    r = Reader(payload)
                    r.skip_all_headers()
                    self.run(payload[r.pos:].decode('utf-16-le'), {}, t, False)
                elif mtype == tds.RPC:
                    self.rpc(payload, t)
                elif mtype == tds.TRANS_MGR:
                    self.trans_mgr(payload, t)
                elif mtype == tds.BULK_LOAD:
                    self.bulk_load(payload, t)
                elif mtype == tds.ATTENTION:
                    t.done(tds.DONE_ATTN, 0, None)
                else:
                    raise ValueError('packet type %d is not served by the stand-in' % mtype)
            except Exception as e:   # a request the stand-in cannot read: an error, not a dropped connection
                t = Tokens()
                t.error(50000, '%s: %s' % (type(e).__name__, e))
                t.done(tds.DONE_ERROR, 0, None)
            tds.send_message(self.request, bytes(t.buf), self.packet_size)

    # ------------------------------------------------------------ requests

    def rpc(self, payload, t):
        r = Reader(payload)
        r.skip_all_headers()
        n = r.unpack('H')
        proc = r.unpack('H') if n == 0xFFFF else r.take(2 * n).decode('utf-16-le')
        r.unpack('H')
        args = []
        while r.pos < len(payload) and payload[r.pos] not in (0x80, 0xFF):
            name = r.bvarchar()
            r.u8()
            info = r.type_info()
            args.append((name, r.value(info)))
        if proc not in (10, 'sp_executesql') or not args:
            t.error(2812, "Could not find stored procedure '%s'." % proc)
            t.done(tds.DONE_ERROR, 0, None, 0xFE)
            return
        params = {name[1:].lower(): v for name, v in args[2:]}
        self.run(args[0][1], params, t, True)

    def trans_mgr(self, payload, t):
        r = Reader(payload)
        r.skip_all_headers()
        request = r.unpack('H')
        try:
            if request == 5:
                self.begin_tran(t)
            elif request in (7, 8):
                r.bvarchar()
                again = r.u8() & 1 if r.pos < len(payload) else 0
                self.end_tran('COMMIT' if request == 7 else 'ROLLBACK', t)
                if again:
                    self.begin_tran(t)
            t.done(0, 0, None)
        except (sqlite3.Error, tsql.SqlError) as e:
            t.error(*sql_error(e))
            t.done(tds.DONE_ERROR, 0, None)

    def begin_tran(self, t=None):
        if self.tran:
            raise tsql.SqlError(3902, 'Nested transactions are not served by the stand-in.')
        self.db.execute('BEGIN IMMEDIATE')
        self.tran = self.server.next_tran()
        if t:
            t.envchange(8, b'\x08' + self.tran.to_bytes(8, 'little'), b'\x00')

    def end_tran(self, how, t=None):
        if not self.tran:
            raise tsql.SqlError(3902, 'The %s TRANSACTION request has no corresponding BEGIN TRANSACTION.' % how)
        old, self.tran = self.tran, 0
        self.db.execute(how)
        if t:
            t.envchange(9 if how == 'COMMIT' else 10, b'\x00', b'\x08' + old.to_bytes(8, 'little'))

    def bulk_load(self, payload, t):
        """The rows of SqlBulkCopy: COLMETADATA and ROW tokens in the client's types, inserted into the table."""
        r, names, infos, rows = Reader(payload), [], [], []
        while r.pos < len(payload):
            token = r.u8()
            if token == 0x81:
                for _ in range(r.unpack('H')):
                    r.take(6)
                    infos.append(r.type_info())
                    names.append(r.bvarchar())
            elif token == 0xD1:
                values = [r.value(info) for info in infos]
                rows.append([v if self.keeps_text([self.bulk.lower()], n) else normalize(v) for n, v in zip(names, values)])
            else:
                break
        try:
            sql = 'INSERT INTO "%s" (%s) VALUES (%s)' % (self.bulk, ','.join('"%s"' % n for n in names),
                                                        ','.join('?' * len(names)))
            self.db.executemany(sql, rows)
            t.done(0, tds.CMD_INSERT, len(rows))
        except sqlite3.Error as e:
            t.error(*sql_error(e))
            t.done(tds.DONE_ERROR, 0, None)
        self.bulk = None

    # ------------------------------------------------------------ statements

    def run(self, sql, params, t, rpc):
        if VERBOSE:
            print('SQL %s %r' % (sql.strip(), params), file=sys.stderr, flush=True)
        statements = tsql.split(sql)
        for stmt in statements:
            try:
                self.statement(stmt, params, t, 0xFF if rpc else 0xFD)
            except Exception as e:
                if VERBOSE:
                    print('ERROR %s' % e, file=sys.stderr, flush=True)
                t.error(*sql_error(e))
                t.done(tds.DONE_ERROR | (tds.DONE_MORE if rpc else 0), 0, None, 0xFF if rpc else 0xFD)
                break
        if rpc:
            t.return_status(0)
            t.done(0, 0, None, 0xFE)
        elif t.buf:
            t.buf[-12] &= ~tds.DONE_MORE   # the last DONE of a batch ends the reply
        else:
            t.done(0, 0, None)

    def statement(self, stmt, params, t, token):
        w = tsql.words(stmt)
        done = lambda cmd, count: t.done(tds.DONE_MORE, cmd, count, token)
        if w[:2] == ['SET', 'FMTONLY']:
            self.fmtonly = w[2:3] == ['ON']
        if w[:1] == ['SET']:
            return done(0, None)
        if w[:1] in (['BEGIN'], ['COMMIT'], ['ROLLBACK']) and (len(w) == 1 or w[1] in ('TRAN', 'TRANSACTION', 'WORK')):
            self.begin_tran(t) if w[0] == 'BEGIN' else self.end_tran(w[0], t)
            return done(0, None)
        if w[:2] == ['INSERT', 'BULK']:
            self.bulk = tsql.text(stmt).split()[2].split('(')[0].split('.')[-1].strip('[]"')
            return done(0, None)
        if w[:1] in (['EXEC'], ['EXECUTE']) and w[1].upper().startswith('SP_TABLECOLLATIONS'):
            table = re.findall(r"'([^']*)'", tsql.text(stmt))[0].split('.')[-1].strip('[]').lower()
            cols = [tds.column_for('colid', 'int'), tds.column_for('name', 'nvarchar(128)'),
                    tds.column_for('tds_collation', 'varbinary(5)'), tds.column_for('collation_name', 'nvarchar(128)')]
            return self.rows(cols, [(i + 1, c[0], None, None) for i, c in enumerate(SCHEMA.get(table, []))], t, token)
        if w[:2] == ['CREATE', 'TABLE']:
            self.db.execute(tsql.create_table(stmt))
            load_schema(self.db)
            return done(0, None)
        tr = tsql.translate(stmt, params, 1 if self.tran else 0, self.keeps_text)
        if VERBOSE:
            print('  -> %s' % tr.sql, file=sys.stderr, flush=True)
        cur = self.db.execute(tr.sql, {k: v if k in tr.kept else normalize(v) for k, v in params.items()})
        if w[:2] in (['DROP', 'TABLE'], ['ALTER', 'TABLE']):
            load_schema(self.db)
        if cur.description is None:
            cmd = {'INSERT': tds.CMD_INSERT, 'UPDATE': tds.CMD_UPDATE, 'DELETE': tds.CMD_DELETE}.get(tr.first_word)
            return done(cmd or 0, cur.rowcount if cmd else None)
        rows = [] if self.fmtonly else cur.fetchall()
        return self.rows(self.columns(tr, cur.description, rows), rows, t, token)

    def rows(self, cols, rows, t, token):
        result = Tokens()   # made whole first, so that a value that fails to convert leaves no half result
        result.colmetadata(cols)
        for row in rows:
            result.row(cols, row)
        t.buf += result.buf
        t.done(tds.DONE_MORE, tds.CMD_SELECT, len(rows), token)

    def columns(self, tr, description, rows):
        """Result columns typed as the tables declare them; expressions typed from their values."""
        cols = []
        for i, d in enumerate(description):
            name = d[0]
            if name == 'last_insert_rowid()':
                cols.append(tds.Column('', tds.DECIMALN, 17, 38, 0))
                continue
            m = re.match(r'(?i)^(sum|min|max|avg)\(\s*"?(\w+)"?\s*\)$', name)
            decl = self.declared(tr.tables, m.group(2) if m else name)
            if decl and not (m and m.group(1).lower() == 'avg' and decl[0].lower().startswith('int')):
                cols.append(tds.column_for('' if m else name, decl[0], decl[1] and not m))
            else:
                plain = re.match(r'^\w+$', name) and not re.match(r'(?i)^count', name)
                cols.append(tds.column_from_values(name if plain else '', [r[i] for r in rows]))
        return cols

    @staticmethod
    def declared(tables, name):
        for table in tables:
            for col, decl, identity in SCHEMA.get(table, []):
                if col.lower() == name.lower():
                    return decl, identity
        return None

    @staticmethod
    def keeps_text(tables, name):
        """Text for a column declared with another type than a date (nvarchar, ...) stays as sent."""
        decl = Session.declared(tables, name) if name else None
        return decl is not None and 'date' not in decl[0].lower()


def normalize(v):
    """A text value that is a whole date in one of SQL Server's input forms is kept in the stored form (the
    values for date columns, or for no known column)."""
    d = tds.date_of_text(v) if isinstance(v, str) else None
    return tds.date_text(d) if d else v


class Server(socketserver.ThreadingTCPServer):
    daemon_threads = True
    allow_reuse_address = True

    def __init__(self, port, db_path):
        socketserver.ThreadingTCPServer.__init__(self, ('127.0.0.1', port), Session)
        self.db_path, self._tran, self._lock = db_path, 0, threading.Lock()

    def next_tran(self):
        with self._lock:
            self._tran += 1
            return self._tran


def create(db_path, schema_files):
    db = connect(db_path)
    db.execute('PRAGMA journal_mode=WAL')
    fresh = not db.execute("select count(*) from sqlite_master").fetchone()[0]
    if fresh:
        for path in schema_files:
            with open(path, encoding='utf-8-sig') as f:
                for stmt in tsql.split(f.read()):
                    w = tsql.words(stmt)
                    if w[:2] == ['CREATE', 'TABLE']:
                        db.execute(tsql.create_table(stmt))
                    elif w[:1] != ['SET']:
                        db.execute(tsql.translate(stmt, {}, 0).sql)
    load_schema(db)
    db.close()


def main():
    global VERBOSE
    p = argparse.ArgumentParser(description='SQL Server stand-in on SQLite')
    p.add_argument('port', type=int)
    p.add_argument('db')
    p.add_argument('schema', nargs='*')
    p.add_argument('-v', action='store_true', help='print the statements to stderr')
    a = p.parse_args()
    VERBOSE = a.v or bool(os.environ.get('SQLSERVER_STANDIN_VERBOSE'))
    create(a.db, a.schema)
    server = Server(a.port, a.db)
    print('sqlserver stand-in on 127.0.0.1:%d, database %s' % (a.port, os.path.abspath(a.db)), flush=True)
    server.serve_forever()


if __name__ == '__main__':
    main()
