import re

def detach_desc_content(content, set):
    m = re.search(r"descUrl\s*:\s*'(.*?)'", content)
    if not m:
        return ''
    site = set.Parent
    return site.webRequest.getStringData('https:' + m.group(1), site.cc, site.CurrentTemplate.CharSet, 2)

def desc_photos(content):
    return re.findall(r'<img[^>]*src="(.*?)"', content)

def fetch_url(content):
    return ''

def main_video_url(content):
    m = re.search(r'"videoUrl":"(.*?)"', content)
    return m.group(1) if m else ''
