import re

def first(pattern, content):
    m = re.search(pattern, content, re.S)
    return m.group(1).strip() if m else ''

def detach_item_content(url, set):
    site = set.Parent
    return site.webRequest.getStringData(url, site.cc, site.CurrentTemplate.CharSet, 2)

def item_id(content):
    return first(r'itemId\s*:\s*[\'"](\d+)', content)

def shop_name_by_taobao_item(content):
    return first(r'<div class="tb-shop-name"><a[^>]*>(.*?)</a>', content)

def shop_name_by_tmall_item(content):
    return first(r'<a class="slogo-shopname"[^>]*><strong>(.*?)</strong>', content)

def item_name(content):
    return first(r'<h3 class="tb-main-title"[^>]*>(.*?)</h3>', content)

def main_photos(content):
    block = first(r'<ul id="J_UlThumb"[^>]*>(.*?)</ul>', content)
    return [re.sub(r'_\d+x\d+\.jpg$', '', u) for u in re.findall(r'data-src="(.*?)"', block)]

def sku_photos(content):
    return ['<fe_url>https:%s</fe_url><fe_name>%s</fe_name>' % (u, n)
            for n, u in re.findall(r'<li data-value="[^"]*" title="(.*?)"><a style="background:url\((.*?)_30x30\.jpg\)', content)]
