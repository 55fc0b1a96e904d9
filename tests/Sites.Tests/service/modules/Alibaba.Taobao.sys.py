def task_actions(url):
    return []
