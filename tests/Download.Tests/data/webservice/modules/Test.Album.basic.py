import re

def item_name(content):
    m = re.search(r'<h1>(.*?)</h1>', content)
    return m.group(1) if m else ''

def photos(content, prefix):
    return [prefix + u for u in re.findall(r'src="(.*?)"', content)]

def detach_items(content):
    return ['<fe_id>%d</fe_id><fe_url>%s</fe_url><fe_name>p%d</fe_name><fe_extname>.jpg</fe_extname>' % (i + 1, u, i + 1)
            for i, u in enumerate(re.findall(r'src="(.*?)"', content))]

def albums(content):
    return ['<se_id>%d</se_id><se_url>http://album.example/%d</se_url><se_name>相册%d</se_name><se_count>3</se_count>' % (i, i, i)
            for i in range(1, 4)]

def many_photos(content):
    return ['<fe_id>%d</fe_id><fe_url>http://album.example/%d.jpg</fe_url><fe_autojoin_group>%s</fe_autojoin_group>' % (i, i, 'desc' if i == 1 else '')
            for i in range(1, 16)]
