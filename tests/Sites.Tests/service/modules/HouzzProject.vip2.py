import re

def project_title(content):
    m = re.search(r'<h1 class="hz-project-title">(.*?)</h1>', content)
    return m.group(1) if m else ''

def project_photos(content):
    return ['<fe_id>%s</fe_id><fe_url>%s</fe_url>' % m for m in re.findall(r'data-id="(\d+)" src="(.*?)"', content)]
