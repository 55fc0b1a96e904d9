-- Gather tables (Obremex.Gather, 005): rules and their parts, user download requests, their result caches,
-- gathered files and user favourites. They live in the default database beside the Framework and CRM tables
-- (FrameworkUser, FrameworkCategory, CRMScoreHistory), whose schema ships with the Obremex project.

CREATE TABLE GatherRule (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Caption nvarchar(200) NULL,
    Summary nvarchar(1000) NULL,
    MainPhotoUrl nvarchar(500) NULL,
    Description nvarchar(max) NULL,
    Price int NOT NULL DEFAULT 0,
    Number nvarchar(50) NULL,
    DefaultCharSet nvarchar(20) NULL,
    Keyword nvarchar(200) NULL,
    CategoryId int NOT NULL DEFAULT 0,
    Type nvarchar(50) NULL,
    SettingPattern nvarchar(max) NULL,
    MinAppVersion nvarchar(20) NULL,
    IsNeedCookie int NOT NULL DEFAULT 0,
    IsNeedLogin int NOT NULL DEFAULT 0,
    CookieFlag nvarchar(200) NULL,
    TestUrl nvarchar(1000) NULL,
    Usage nvarchar(max) NULL,
    Status nvarchar(20) NULL,
    ShowOrder int NOT NULL DEFAULT 0,
    AuthorId int NOT NULL DEFAULT 0,
    IsPrivate int NOT NULL DEFAULT 0,
    IsInShop int NOT NULL DEFAULT 0,
    LastUpdateTime datetime NULL,
    LastVerifyTime datetime NULL,
    Remark nvarchar(500) NULL
);

CREATE TABLE GatherRegexPattern (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Caption nvarchar(200) NULL,
    Number nvarchar(50) NULL,
    BizType nvarchar(50) NULL,
    RuleId int NOT NULL DEFAULT 0,
    RangeType nvarchar(50) NULL,
    MatchMode nvarchar(20) NULL,
    ResultSelect nvarchar(20) NULL,
    Pattern nvarchar(max) NULL,
    JSCode nvarchar(max) NULL,
    Replace nvarchar(max) NULL,
    IsNeedDownload int NOT NULL DEFAULT 0,
    DefaultValue nvarchar(500) NULL,
    VIPLevel int NOT NULL DEFAULT 0,
    [Order] int NOT NULL DEFAULT 0
);

CREATE TABLE GatherLoopPage (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    RuleId int NOT NULL DEFAULT 0,
    LoopDelay int NOT NULL DEFAULT 0,
    UrlFormat nvarchar(1000) NULL,
    Remark nvarchar(500) NULL
);

CREATE TABLE GatherRequestHeader (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    RuleId int NOT NULL DEFAULT 0,
    Value nvarchar(max) NULL,
    Cookie nvarchar(max) NULL,
    Domain nvarchar(200) NULL,
    Remark nvarchar(500) NULL
);

CREATE TABLE GatherBranchPage (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Caption nvarchar(200) NULL,
    Number nvarchar(50) NULL,
    Type nvarchar(50) NULL,
    RuleId int NOT NULL DEFAULT 0,
    UrlFormat nvarchar(1000) NULL,
    Remark nvarchar(500) NULL
);

CREATE TABLE GatherScript (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    RuleId int NOT NULL DEFAULT 0,
    Caption nvarchar(200) NULL,
    ScriptLanguage nvarchar(20) NULL,
    BizCode nvarchar(50) NULL,
    Action nvarchar(50) NULL,
    VIPLevel int NOT NULL DEFAULT 0,
    SourceCode nvarchar(max) NULL,
    [Order] int NOT NULL DEFAULT 0
);

CREATE TABLE GatherUserRequest (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    StartUrl nvarchar(1000) NULL,
    MatchedRuleId int NOT NULL DEFAULT 0,
    ValuationUnit nvarchar(20) NULL,
    Price int NOT NULL DEFAULT 0,
    PrePayCount int NOT NULL DEFAULT 0,
    Priority int NOT NULL DEFAULT 0,
    Status nvarchar(20) NULL,
    RecvEMail nvarchar(200) NULL,
    PostUserId int NOT NULL DEFAULT 0,
    SubmitTime datetime NULL,
    ConfirmTime datetime NULL,
    FinishedTime datetime NULL,
    CancelTime datetime NULL,
    LastMessage nvarchar(500) NULL,
    Remark nvarchar(500) NULL
);

CREATE TABLE GatherResultCache (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    RequestId int NOT NULL DEFAULT 0,
    RequestUrl nvarchar(1000) NULL,
    RecordCount int NOT NULL DEFAULT 0,
    DownloadUrl nvarchar(1000) NULL,
    FinishedTime datetime NULL
);

CREATE TABLE GatherFileEntity (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    UserRequestId int NOT NULL DEFAULT 0,
    FileId nvarchar(200) NULL,
    FileUrl nvarchar(1000) NULL,
    FileUrlBak nvarchar(1000) NULL,
    Filename nvarchar(500) NULL,
    FileExtName nvarchar(20) NULL,
    FileTime datetime NULL,
    FileDescription nvarchar(max) NULL,
    Status nvarchar(20) NULL,
    PostTime datetime NULL
);

CREATE TABLE GatherUserFav (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    LoginName nvarchar(100) NULL,
    BizCode nvarchar(50) NULL,
    Data1 nvarchar(max) NULL,
    Data2 nvarchar(max) NULL,
    Data3 nvarchar(max) NULL
);
