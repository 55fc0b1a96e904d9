import re

def item_name(content):
    m = re.search(r'<h1>(.*?)</h1>', content)
    return m.group(1) if m else ''

def photos(content, prefix):
    return [prefix + u for u in re.findall(r'src="(.*?)"', content)]

def detach_items(content):
    return ['<fe_id>%d</fe_id><fe_url>%s</fe_url><fe_name>p%d</fe_name><fe_extname>.jpg</fe_extname>' % (i + 1, u, i + 1)
            for i, u in enumerate(re.findall(r'src="(.*?)"', content))]
