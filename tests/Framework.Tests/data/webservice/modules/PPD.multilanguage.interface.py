def support_language_list():
    return ["zh-CN", "en"]
