def check_input(url):
    return url.startswith('http://photo.pyalbum.example/user/')

def task_actions(url):
    return ['<action>request</action><url>start_url</url><params><verb>get</verb></params><result_key>user_page</result_key>',
            '<action>script</action><scope>basic</scope><function>user_name</function><type>string</type><result_key>sitename</result_key><param1>user_page</param1>',
            '<action>script</action><scope>basic</scope><function>albums</function><type>sets</type><param1>user_page</param1><param2>start_url</param2><user_select>no</user_select>']

def item_actions(url):
    return ['<action>request</action><url>set_url</url><params><verb>get</verb></params><result_key>page</result_key>',
            '<action>script</action><scope>basic</scope><function>album_title</function><type>string</type><result_key>setname</result_key><param1>page</param1>',
            '<action>loop</action><loop>'
            '<item><action>script</action><scope>basic</scope><function>photos</function><type>items</type><param1>page</param1></item>'
            '<item><action>script</action><scope>basic</scope><function>next_url</function><type>data</type><result_key>next</result_key><param1>page</param1><param2>set_url</param2></item>'
            '<item><action>check</action><exist>next</exist></item>'
            '<item><action>request</action><url>next</url><params><verb>get</verb></params><result_key>page</result_key></item>'
            '</loop>']
