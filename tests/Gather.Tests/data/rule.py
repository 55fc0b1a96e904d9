# -*- coding: utf-8 -*-
import re

def get_pages(content):
    total = int(re.search(r'(\d+) \S', content.split('class="total">')[1]).group(1))
    return ['http://shop.test/list/shoes?page=%d' % i for i in range(1, total + 1)]

def get_files(content):
    files = []
    for src, alt in re.findall(r'<img src="([^"]+)" alt="([^"]+)">', content):
        files.append('<fe_name>%s</fe_name><fe_url>http:%s</fe_url><fe_extname>jpg</fe_extname>' % (alt, src))
    return files

def get_price(content):
    return re.search(r'<span>\D*([\d.]+)</span>', content).group(1)

def detach_value(fn, content):
    return globals()[fn](content)
