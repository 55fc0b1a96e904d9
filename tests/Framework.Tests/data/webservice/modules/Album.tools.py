def split_tags(text):
    return [t.strip() for t in text.split(",") if t.strip()]

def photos(count):
    return [{"index": i, "name": "photo%d.jpg" % i} for i in range(1, count + 1)]

def size_of(w, h):
    return w * h
#debug_begin
def size_of(w, h):
    return -1
#debug_end
