import re

def photos(content):
    return ['<fe_id>%s</fe_id><fe_name>%s</fe_name><fe_url>%s</fe_url>' % m
            for m in re.findall(r'"id":"(\d+)","grid_title":"(.*?)","images":\{"orig":\{"url":"(.*?)"', content)]
