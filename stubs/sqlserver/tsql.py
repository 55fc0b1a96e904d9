"""Stands for SQL Server's T-SQL on SQLite: splits a batch into statements and rewrites each one as SQLite
runs it (`Top n`, `[brackets]`, `N'..'`, `@@identity`, `Delete X Where`, `+` joining strings, date literals
in the forms SQL Server reads but for text columns, parameter names in any case), and turns CREATE TABLE
scripts into SQLite tables with IDENTITY keys and case-insensitive text columns."""
import re
import tds

TOKEN = re.compile(r"""(?P<str>[Nn]?'(?:[^']|'')*')|(?P<br>\[[^\]]*\]|"[^"]*")|(?P<cmt>--[^\n]*|/\*.*?\*/)
    |(?P<var>@@?\w+)|(?P<word>[A-Za-z_#][\w$#]*)|(?P<num>\d+(?:\.\d*)?)|(?P<ws>\s+)|(?P<op>.)""", re.S | re.X)
STARTS = ('SELECT', 'INSERT', 'UPDATE', 'DELETE', 'CREATE', 'DROP', 'BEGIN', 'COMMIT', 'ROLLBACK')
TEXT_TYPES = re.compile(r'^(\s*"?\w+"?\s+)(n?varchar|n?char|n?text|text|xml|uniqueidentifier)(\s*\([^)]*\))?', re.I)


def tokens(sql):
    return [(m.lastgroup, m.group()) for m in TOKEN.finditer(sql) if m.lastgroup != 'cmt']


def split(sql):
    """Statements of a batch: separated by `;`, by GO lines, or where a SET or EXEC starts a new one
    (`SET FMTONLY ON select ... SET FMTONLY OFF`), outside quotes, brackets and parentheses."""
    out, cur, depth = [], [], 0
    for kind, text in tokens(sql):
        up = text.upper() if kind == 'word' else ''
        first = words(cur)
        depth += (text == '(') - (text == ')') if kind == 'op' else 0
        if (kind == 'op' and text == ';') or (up == 'GO' and _line_alone(cur)):
            out.append(cur)
            cur = []
            continue
        if depth == 0 and first and ((up == 'SET' and first[0] != 'UPDATE') or up in ('EXEC', 'EXECUTE')
                                     or (first[0] == 'SET' and len(first) == 3 and first[2] in ('ON', 'OFF'))
                                     or (first[0] in ('SET', 'EXEC', 'EXECUTE') and up in STARTS)):
            out.append(cur)
            cur = []
        cur.append((kind, text))
    out.append(cur)
    return [s for s in out if any(k != 'ws' for k, _ in s)]


def _line_alone(cur):
    return not cur or (cur[-1][0] == 'ws' and '\n' in cur[-1][1])


def words(stmt):
    return [t.upper() for k, t in stmt if k == 'word']


def text(stmt):
    return ''.join(t for _, t in stmt).strip()


class Translation:
    """One statement rewritten for SQLite; tables names the tables it reads from (for the column types), kept
    the parameters that go to a column of another type than a date (their text stays as sent)."""
    def __init__(self, sql, tables, first_word, kept):
        self.sql, self.tables, self.first_word, self.kept = sql, tables, first_word, kept


def bound_columns(toks):
    """Token index -> the column a value (a parameter or a quoted text) is stored in or compared with: `col = v`,
    `col >= v`, `col Like v`, `col In (v, ..)`, and by its place in `Insert Into t (cols) Values (..)`."""
    sig = [i for i, (k, _) in enumerate(toks) if k != 'ws']
    up = [toks[i][1].upper() for i in sig]
    name = lambda n: toks[sig[n]][1].strip('[]"') if n >= 0 and toks[sig[n]][0] in ('word', 'br') else None
    out, column, inserted, in_list, values, depth, item = {}, None, [], 0, 0, 0, 0
    for n, i in enumerate(sig):
        u, prev = up[n], up[n - 1] if n else ''
        if u == '(':
            depth += 1
            in_list = depth if prev == 'IN' else in_list
            values, item = (depth, 0) if prev == 'VALUES' else (values, item)
        elif u == ')':
            in_list, values = 0 if in_list == depth else in_list, 0 if values == depth else values
            depth -= 1
        elif u == ',' and values == depth:
            item += 1
        elif u in ('=', '<', '>', '!', 'LIKE', 'IN') and prev not in ('=', '<', '>', '!'):
            column = name(n - 1 - (prev == 'NOT'))
        elif u == 'VALUES' and prev == ')':
            start = max(m for m in range(n) if up[m] == '(')
            inserted = [name(m) for m in range(start + 1, n - 1, 2)]
        elif toks[i][0] in ('str', 'var') and (prev in ('=', '<', '>', '!', 'LIKE') or in_list):
            out[i] = column
        elif toks[i][0] in ('str', 'var') and values and item < len(inserted):
            out[i] = inserted[item]
    return out


def translate(stmt, params, trancount, keeps_text=lambda tables, column: False):
    """stmt: tokens of one statement; params: lower-cased parameter names -> values; keeps_text(tables, column):
    whether text for that column stays as sent (a column declared with another type than a date)."""
    toks = [t for t in stmt]
    out, tables, limits, depth, kept = [], [], [], 0, set()
    bound = bound_columns(toks)
    sig = [i for i, (k, _) in enumerate(toks) if k != 'ws']
    first = toks[sig[0]][1].upper() if sig else ''

    def neighbour(i, step):
        j = i + step
        while 0 <= j < len(toks) and toks[j][0] == 'ws':
            j += step
        return toks[j] if 0 <= j < len(toks) else ('', '')

    def is_string(tok):
        kind, t = tok
        return kind == 'str' or (kind == 'var' and isinstance(params.get(t[1:].lower()), str))

    i = 0
    while i < len(toks):
        kind, t = toks[i]
        up = t.upper()
        if kind == 'str':
            body = t[t.index("'") + 1:-1].replace("''", "'")
            d = None if keeps_text(tables, bound.get(i)) else tds.date_of_text(body)
            out.append("'" + (tds.date_text(d) if d else body).replace("'", "''") + "'")
        elif kind == 'br':
            out.append('"' + t[1:-1].replace('"', '""') + '"')
        elif kind == 'var':
            if up == '@@IDENTITY':
                out.append('last_insert_rowid()')
            elif up == '@@TRANCOUNT':
                out.append(str(trancount))
            elif up == '@@ROWCOUNT':
                out.append('changes()')
            elif t.startswith('@@'):
                raise SqlError(137, 'Must declare the scalar variable "%s".' % t)
            else:
                if t[1:].lower() not in params:
                    raise SqlError(137, 'Must declare the scalar variable "%s".' % t)
                if keeps_text(tables, bound.get(i)):
                    kept.add(t[1:].lower())
                out.append('@' + t[1:].lower())
        elif kind == 'op' and t == '+' and (is_string(neighbour(i, -1)) or is_string(neighbour(i, 1))):
            out.append('||')
        elif kind == 'op' and t == '(':
            depth += 1
            out.append(t)
            if neighbour(i, 1)[0] == 'op' and neighbour(i, 1)[1] == ')' and neighbour(i, -1)[1].upper() == 'IN':
                raise SqlError(102, "Incorrect syntax near ')'.")
        elif kind == 'op' and t == ')':
            while limits and limits[-1][0] == depth:
                out.append(' LIMIT %d' % limits.pop()[1])
            depth -= 1
            out.append(t)
        elif kind == 'word' and up == 'TOP' and neighbour(i, -1)[1].upper() in ('SELECT', 'DISTINCT'):
            j = i + 1
            while toks[j][0] == 'ws' or toks[j][1] == '(':
                j += 1
            limits.append((depth, int(toks[j][1])))
            j += 1
            while j < len(toks) and (toks[j][0] == 'ws' or toks[j][1] == ')'):
                if toks[j][1] == ')':
                    j += 1
                    break
                j += 1
            i = j
            out.append(' ')
            continue
        elif kind == 'word' and ((up == 'KEY' and neighbour(i, -1)[1].upper() not in ('PRIMARY', 'FOREIGN'))
                                 or (up in ('ORDER', 'GROUP') and neighbour(i, 1)[1].upper() != 'BY')):
            raise SqlError(156, "Incorrect syntax near the keyword '%s'." % t)   # reserved words need [brackets]
        elif kind == 'word' and up == 'DELETE' and neighbour(i, 1)[1].upper() != 'FROM':
            out.append('DELETE FROM')
        elif kind == 'word' and up == 'LEN' and neighbour(i, 1)[1] == '(':
            out.append('length')
        else:
            if kind == 'word' and up in ('FROM', 'JOIN', 'INTO', 'UPDATE'):
                nxt = neighbour(i, 1)
                if nxt[0] in ('word', 'br'):
                    tables.append(nxt[1].strip('[]').split('.')[-1].lower())
            out.append(t)
        i += 1
    while limits:
        out.append(' LIMIT %d' % limits.pop()[1])
    return Translation(''.join(out), tables, first, kept)


class SqlError(Exception):
    def __init__(self, number, message):
        Exception.__init__(self, message)
        self.number = number


def create_table(stmt):
    """CREATE TABLE in T-SQL -> SQLite: `int IDENTITY(..) PRIMARY KEY` becomes an AUTOINCREMENT key (ids are
    never reused, as with IDENTITY), text columns compare without case (as SQL Server's default collation)."""
    sql = text(stmt)
    sql = re.sub(r'\[dbo\]\.|\bdbo\.', '', sql, flags=re.I)
    sql = re.sub(r'\[([^\]]*)\]', r'"\1"', sql)
    sql = re.sub(r"\bN'", "'", sql)
    sql = re.sub(r'\b(NON)?CLUSTERED\b', '', sql, flags=re.I)
    sql = re.sub(r'\(\s*max\s*\)', '(-1)', sql, flags=re.I)   # SQLite takes only numbers there; -1 reads back as max
    head, _, rest = sql.partition('(')
    body = rest[:rest.rindex(')')]
    cols, depth, cur = [], 0, ''
    for ch in body:
        depth += ch == '('
        depth -= ch == ')'
        if ch == ',' and depth == 0:
            cols.append(cur)
            cur = ''
        else:
            cur += ch
    cols.append(cur)
    defs = []
    for c in cols:
        if re.match(r'\s*(CONSTRAINT\b|PRIMARY\s+KEY\b)', c, re.I) and any('IDENTITY' in d.upper() for d in cols):
            continue
        if re.search(r'\bIDENTITY\b', c, re.I):
            name = c.split()[0]
            defs.append('%s INTEGER PRIMARY KEY AUTOINCREMENT' % name)
        else:
            defs.append(TEXT_TYPES.sub(lambda m: m.group(0) + ' COLLATE NOCASE', c))
    return head + '(' + ','.join(defs) + ')'
