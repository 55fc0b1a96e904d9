import re

def albums(shop_id):
    return 'https://www.szwego.com/service/album/get_album_list.jsp?shop_id=' + shop_id + '&time='

def field(content, name):
    m = re.search('"' + name + '":"(.*?)"', content)
    return m.group(1) if m else ''

def shop_name(content):
    return field(content, 'shop_name')

def shop_title(content):
    return field(content, 'title')

def shop_desc(content):
    return field(content, 'desc')

def photos(content):
    m = re.search(r'"imgs":\[(.*?)\]', content)
    imgs = re.findall('"(.*?)"', m.group(1)) if m else []
    return ['<fe_id>%d</fe_id><fe_url>%s</fe_url><fe_name>%d</fe_name>' % (i + 1, u, i + 1) for i, u in enumerate(imgs)]
