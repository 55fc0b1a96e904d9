import re

def category_next_url(content):
    m = re.search(r'<a class="pagination__next" href="(.*?)"', content)
    return m.group(1) if m else ''
