#!/usr/bin/env python3
"""Stand-in for the company web service (/webservice/*.ashx) that
Obremex.Framework.WebServiceCaller.User and Obremex.Framework.Cloud.CloudManager call.

    python3 stubs/webservice/webservice.py PORT DATA_FOLDER

Listens on 127.0.0.1:PORT only. What it serves comes from DATA_FOLDER:
  users.json                       users registered through reg.ashx (written by this server)
  rules/<Number>/category.json     {"Name": ..} of a rule category (optional; Name defaults to Number)
  rules/<Number>/*.json            one rule (the GatherRule row: Caption, Number, Type, ...) per file;
                                   GetUsableRules lists every category, GetLicensedRules the one
                                   whose Number is SerialNumber
  patterns/<Number>.json           the RegexPattern list of a template (PPDownloader GetPatterns);
                                   DetachDataGroup matches its DataGroup patterns whose Caption is
                                   one of the asked Keys against the posted page
  modules/<moduleKey>.py|.cs       source of a script module (ModuleScript GetVersion/GetScriptCode)
  modules/<moduleKey>.json         its other ModuleScript fields (Version, MinAppVersion,
                                   IsLocalStore, Caption, CategoryNumber, Order), all optional
  bizcore/<type>/<bizcode>.json    a JSON object: QueryBizCore answers the entry named by its param
  materials.json                   SCMMaterial list; GetProduct.ashx answers those whose Number
                                   starts with the product code
Sessions, feedback, tasks and business data live in memory while it runs.
Every licence endpoint refuses: bind and Activate give no licence, getlicense lists none.
Requests are logged to stderr when the environment variable WEBSERVICE_LOG is set.
"""
import hashlib
import json
import os
import re
import sys
import threading
import uuid
from datetime import datetime
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qsl, unquote_plus, urlsplit

DATA = ""
LOCK = threading.Lock()
ONLINE = {}     # token -> {LoginName, ProductCode, ClientFlag, LoginTime, LastActiveTime}
FEEDBACK = []   # {LoginName, Tag, MainBody, PostTime}
TASKS = []      # {ID, Type, Title, Description, PosterId, PostTime, Status}
BIZDATA = []    # {BizCode, LoginName, ProductCode, Data}


def md5(text):
    return hashlib.md5(text.encode("utf-8")).hexdigest()


def read_json(path, default):
    if not os.path.isfile(path):
        return default
    with open(path, encoding="utf-8-sig") as f:
        return json.load(f)


def load_users():
    return read_json(os.path.join(DATA, "users.json"), {})


def save_users(users):
    path = os.path.join(DATA, "users.json")
    with open(path + ".tmp", "w", encoding="utf-8") as f:
        json.dump(users, f, ensure_ascii=False, indent=1)
    os.replace(path + ".tmp", path)


def user_of_token(token):
    s = ONLINE.get(token or "")
    return s["LoginName"] if s else None


def now():
    return datetime.now().strftime("%Y-%m-%dT%H:%M:%S")


# ---- account endpoints ----

def reg(q, body):
    name, pwd = q.get("n", ""), q.get("p", "")
    if not name or not pwd or "{" in name or "}" in name:
        return "0"
    with LOCK:
        users = load_users()
        if name.lower() in (u.lower() for u in users):
            return "exist"
        users[name] = {"Password": md5(pwd), "RegTime": now(), "SendMail": q.get("sm", "")}
        save_users(users)
    return "1"


def login(q, body):
    name, pwdmd5 = q.get("n", ""), q.get("p", "").lower()
    if not name or not pwdmd5:
        return "2"
    user = load_users().get(name)
    if user is None or user["Password"] != pwdmd5:
        return "1"
    with LOCK:
        ONLINE.pop(q.get("t", ""), None)
        token = str(uuid.uuid4())
        ONLINE[token] = {"LoginName": name, "ProductCode": q.get("c", ""), "ClientFlag": q.get("f", ""),
                         "LoginTime": now(), "LastActiveTime": now()}
    return token


def logout(q, body):
    with LOCK:
        return "1" if ONLINE.pop(q.get("t", ""), None) else "0"


def modifypassword(q, body):
    name, pwdmd5, new = q.get("n", ""), q.get("p", "").lower(), q.get("np", "")
    with LOCK:
        users = load_users()
        user = users.get(name)
        if user is None or user["Password"] != pwdmd5 or not new:
            return "0"
        user["Password"] = md5(new)
        save_users(users)
    return "1"


def pump(q, body):
    with LOCK:
        s = ONLINE.get(q.get("t", ""))
        if s is None:
            return "1"
        s["LastActiveTime"] = now()
    return "0"


def feedback(q, body):
    name = user_of_token(q.get("t"))
    if name is None or not q.get("m"):
        return "0"
    with LOCK:
        FEEDBACK.append({"LoginName": name, "Tag": q.get("c", ""), "MainBody": q["m"], "PostTime": now()})
    return "1"


def checkfeedback(q, body):
    name = user_of_token(q.get("t"))
    day = datetime.now().strftime("%Y-%m-%d")
    tag = q.get("c", "")
    for f in FEEDBACK:
        if f["LoginName"] == name and tag in f["Tag"] and f["PostTime"] >= day:
            return "1"
    return "0"


def getproduct(q, body):
    code = q.get("p", "")
    items = read_json(os.path.join(DATA, "materials.json"), [])
    return json.dumps([m for m in items if code and str(m.get("Number", "")).startswith(code)], ensure_ascii=False)


# ---- licence endpoints: all refuse ----

def getlicense(q, body):
    return "[]"


def bind(q, body):
    return "no_lic"


def licence_request(q, body):
    if not q.get("p") or not q.get("u"):
        return "input_valid"
    if q["u"] not in load_users():
        return "no_user"
    return "no_lic"


def activate(q, body):
    if not q.get("v"):
        return "input_valid"
    return licence_request(q, body)


# ---- tasks ----

def submittask(q, body):
    name = user_of_token(q.get("token"))
    if name is None or not q.get("type") or not q.get("title"):
        return "0"
    t = datetime.now()
    with LOCK:
        for k in TASKS:
            if k["Type"] == q["type"] and k["Title"] == q["title"] and k["PosterId"] == name \
                    and abs((t - k["_time"]).total_seconds()) <= 5:
                return "0"
        TASKS.append({"ID": len(TASKS) + 1, "Type": q["type"], "Title": q["title"], "Description": q.get("desc", ""),
                      "PosterId": name, "PostTime": t.strftime("%Y-%m-%dT%H:%M:%S"), "Status": "0", "_time": t})
    return "1"


def querytask(q, body):
    for k in sorted(TASKS, key=lambda k: k["_time"]):
        if k["Type"] == q.get("type") and k["Status"] == q.get("status"):
            return json.dumps({a: b for a, b in k.items() if a != "_time"}, ensure_ascii=False)
    return ""


# ---- data-driven services ----

def safe(name):
    return name and "/" not in name and "\\" not in name and not name.startswith(".")


def answer_of(value):
    if value is None:
        return ""
    return value if isinstance(value, str) else json.dumps(value, ensure_ascii=False)


def querybizcore(q, body):
    kind, code = q.get("type", ""), q.get("bizcode", "")
    if not safe(kind) or not safe(code):
        return ""
    table = read_json(os.path.join(DATA, "bizcore", kind, code + ".json"), {})
    return answer_of(table.get(body))


def rules_of(folder):
    path = os.path.join(DATA, "rules", folder)
    if not safe(folder) or not os.path.isdir(path):
        return []
    return [read_json(os.path.join(path, f), None) for f in sorted(os.listdir(path))
            if f.endswith(".json") and f != "category.json"]


def ppdownloader(q, body):
    biz = q.get("bizcode", "")
    if biz == "GetUsableRules":
        root = os.path.join(DATA, "rules")
        cats = sorted(os.listdir(root)) if os.path.isdir(root) else []
        return json.dumps([{"category": {"Name": read_json(os.path.join(root, c, "category.json"), {}).get("Name", c),
                                         "Number": c},
                            "rules": rules_of(c)} for c in cats if os.path.isdir(os.path.join(root, c))],
                          ensure_ascii=False)
    if biz == "GetLicensedRules":
        return json.dumps(rules_of(q.get("serialnumber", "")), ensure_ascii=False)
    if biz == "GetPatterns":
        number = q.get("number", "")
        return json.dumps(read_json(os.path.join(DATA, "patterns", number + ".json"), []) if safe(number) else [],
                          ensure_ascii=False)
    if biz == "DetachDataGroup":
        # group title -> the blocks of the page its DataGroup patterns match
        number, keys = q.get("number", ""), q.get("keys", "")
        groups = {}
        for p in read_json(os.path.join(DATA, "patterns", number + ".json"), []) if safe(number) else []:
            caption = p.get("Caption") or ""
            if p.get("BizType") == "DataGroup" and caption and caption in keys:
                flags = re.I | (re.S if p.get("MatchMode") == "SingleLine" else re.M)
                groups.setdefault(caption, []).extend(m.group(0) for m in re.finditer(p.get("Pattern", ""), body, flags))
        return json.dumps(groups, ensure_ascii=False)
    return ""


def module(key):
    """The ModuleScript of a module key, or None."""
    if not safe(key):
        return None
    base = os.path.join(DATA, "modules", key)
    for ext, lang in ((".py", "Python"), (".cs", "CSharp")):
        if os.path.isfile(base + ext):
            with open(base + ext, encoding="utf-8-sig") as f:
                source = f.read()
            m = {"ModuleKey": key, "Caption": key, "ScriptLanguage": lang, "CategoryNumber": "",
                 "Version": md5(source)[:8], "MinAppVersion": "", "IsLocalStore": 0, "Order": 0}
            m.update(read_json(base + ".json", {}))
            m["SourceCode"] = source
            return m
    return None


def modulescript(q, body):
    m = module(q.get("modulekey", ""))
    if m is None:
        return ""
    if q.get("bizcode") == "GetVersion":
        return str(m["Version"])
    if q.get("bizcode") == "GetScriptCode":
        return json.dumps(m, ensure_ascii=False)
    return ""


def bizdata(q, body):
    if not q.get("bizcode"):
        return "0"
    with LOCK:
        BIZDATA.append({"BizCode": q["bizcode"], "LoginName": q.get("u", ""), "ProductCode": q.get("p", ""), "Data": body})
    return "1"


def wscall(q, body):
    cmd = {"PPDownloader": ppdownloader, "ModuleScript": modulescript, "BizData": bizdata}.get(q.get("cmd", ""))
    return cmd(q, body) if cmd else ""


ENDPOINTS = {
    "test.ashx": lambda q, b: "ok",
    "reg.ashx": reg, "login.ashx": login, "logout.ashx": logout,
    "getlicense.ashx": getlicense, "bind.ashx": bind, "modifypassword.ashx": modifypassword,
    "getproduct.ashx": getproduct, "pump.ashx": pump,
    "feedback.ashx": feedback, "checkfeedback.ashx": checkfeedback,
    "requestactivationcode.ashx": licence_request, "activate.ashx": activate,
    "task/submittask.ashx": submittask, "task/querytask.ashx": querytask,
    "querybizcore.ashx": querybizcore, "wscall.ashx": wscall,
}


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def handle_any(self, body):
        url = urlsplit(self.path)
        path = url.path.lower()
        q = {k.lower(): v for k, v in parse_qsl(url.query, keep_blank_values=True)}
        fn = ENDPOINTS.get(path[len("/webservice/"):]) if path.startswith("/webservice/") else None
        if fn is None:
            self.send(404, "")
            return
        try:
            self.send(200, fn(q, body))
        except Exception as e:  # a broken data file: the client sees an error page
            self.send(500, "error: %s" % e)

    def send(self, status, text):
        data = text.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        self.handle_any("")

    def do_POST(self):
        n = int(self.headers.get("Content-Length") or 0)
        raw = self.rfile.read(n).decode("utf-8") if n else ""
        self.handle_any(unquote_plus(raw))

    def log_message(self, fmt, *args):
        if os.environ.get("WEBSERVICE_LOG"):
            sys.stderr.write("webservice: %s\n" % (fmt % args))


def main():
    global DATA
    if len(sys.argv) != 3:
        sys.exit("usage: webservice.py PORT DATA_FOLDER")
    DATA = os.path.abspath(sys.argv[2])
    os.makedirs(DATA, exist_ok=True)
    server = ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler)
    print("webservice listening on 127.0.0.1:%d, data %s" % (server.server_port, DATA), flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
