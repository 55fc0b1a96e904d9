def first_page_url_format(keyword):
    return 'https://www.quanjing.com/Handler/SearchUrl.ashx?t=1&q=' + keyword + '&filter={0}&pagesize=2&pagenum=1&callback=searchresult'
