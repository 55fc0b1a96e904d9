import re

def userName(url):
    m = re.match(r'https?://([\w-]+)\.x\.yupoo\.com/', url)
    return m.group(1) if m else ''

def start_url(type, url):
    return url

def albums(content):
    return ['<se_id>%s</se_id><se_url>%s</se_url><se_name>%s</se_name><se_count>%s</se_count>' % m
            for m in re.findall(r'<a class="album__main" data-id="(\d+)" href="(.*?)" title="(.*?)" data-count="(\d+)"', content)]

def detach_items(content, set):
    return None

def extName(url):
    m = re.search(r'\.(jpg|jpeg|png|gif|mp4)', url)
    return '.' + m.group(1) if m else '.jpg'
