import re

def albums(shop_id, time):
    return 'https://www.szwego.com/service/album/get_album_list.jsp?shop_id=' + shop_id + '&time=' + time

def video(content):
    m = re.search('"video":"(.*?)"', content)
    return m.group(1) if m else ''
