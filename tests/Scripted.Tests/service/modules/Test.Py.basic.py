import re

def site_root(url):
    return re.match(r'https?://[^/]+', url).group(0)

def user_name(content):
    m = re.search(r'<h1 class="user">(.*?)</h1>', content)
    return m.group(1) if m else ''

def albums(content, start_url):
    return ['<se_id>%d</se_id><se_url>%s%s</se_url><se_name>%s</se_name><se_count>-1</se_count>' % (i + 1, site_root(start_url), u, n)
            for i, (u, n) in enumerate(re.findall(r'<a class="album" href="(.*?)">(.*?)</a>', content))]

def album_title(content):
    m = re.search(r'<h2>(.*?)</h2>', content)
    return m.group(1) if m else ''

def photos(content):
    return ['<fe_id>%s</fe_id><fe_url>%s</fe_url>' % (u.split('/')[-1], u) for u in re.findall(r'<img class="photo" src="(.*?)">', content)]

def next_url(content, set_url):
    m = re.search(r'<a class="next" href="(.*?)">', content)
    return site_root(set_url) + m.group(1) if m else ''
