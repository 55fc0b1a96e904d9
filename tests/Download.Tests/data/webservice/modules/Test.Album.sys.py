def check_input(url):
    return url.startswith('http://album.example/')
