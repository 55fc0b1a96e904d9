def next_page_url_format(keyword):
    return 'https://www.quanjing.com/Handler/SearchUrl.ashx?t=1&q=' + keyword + '&filter={1}&pagesize=2&pagenum={0}&callback=searchresult'
