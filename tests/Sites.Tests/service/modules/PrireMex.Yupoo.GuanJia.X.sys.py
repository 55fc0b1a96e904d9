import re

def domains(url):
    return ['x.yupoo.com', re.sub(r'^https?://([^/]+)/.*$', r'\1', url)]

def type(url):
    if re.search(r'/albums/\d+', url):
        return 'album'
    if '/categories/' in url:
        return 'category'
    return 'mainpage'
