-- Tables of the business layer (002 / 003 / 011 / 012): one CREATE TABLE per table the DAL uses, with the
-- columns the DAL Dummies insert, update and read (012_Obremex/src/*/DAL/Dummy, 002 DAL) and the types of the
-- model properties (003). ID is an IDENTITY key everywhere. Columns the hand-written inserts leave out
-- (User.Register, CRMLicense.Clone, TMTask.NewTask, CRMFeedback.AddFeedback) are nullable; counters and
-- balances default to 0. The tables of the "Content" connection are at the end; they may share the database.

CREATE TABLE CRMAccount (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    LoginName nvarchar(50) NOT NULL,
    Balance money NOT NULL DEFAULT 0,
    Point int NOT NULL DEFAULT 0,
    NickName nvarchar(50) NULL,
    AlipayAccount nvarchar(100) NULL,
    Mobile nvarchar(50) NULL,
    QQ nvarchar(50) NULL
);

CREATE TABLE CRMActivationCode (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    UserId int NOT NULL DEFAULT 0,
    ProductCode nvarchar(50) NULL,
    ActivationCode nvarchar(100) NULL,
    GenerateTime datetime NULL
);

CREATE TABLE CRMFeedback (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    MainBody ntext NULL,
    PostUserId int NOT NULL DEFAULT 0,
    PostUserLoginName nvarchar(50) NULL,
    PostTime datetime NULL,
    AllowShow int NOT NULL DEFAULT 0,
    Reply ntext NULL,
    ReplyUserId int NULL,
    ReplyTime datetime NULL,
    Tag nvarchar(50) NULL
);

CREATE TABLE CRMLicense (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    UserId int NOT NULL DEFAULT 0,
    AgentUserId int NOT NULL DEFAULT 0,
    ProductId int NOT NULL DEFAULT 0,
    CategoryId int NOT NULL DEFAULT 0,
    ProductCode nvarchar(50) NULL,
    ProductName nvarchar(100) NULL,
    SerialNumber nvarchar(50) NULL,
    SerialName nvarchar(100) NULL,
    PeriodNumber nvarchar(50) NULL,
    PeriodName nvarchar(100) NULL,
    ModuleName nvarchar(200) NULL,
    ModuleNumber nvarchar(200) NULL,
    PeriodCount int NOT NULL DEFAULT 0,
    EffectDate datetime NULL,
    ExpireDate datetime NULL,
    OnlineCount int NOT NULL DEFAULT 0,
    BindCount int NOT NULL DEFAULT 0,
    OrderFrom nvarchar(50) NULL DEFAULT '',
    OrderNumber nvarchar(50) NULL DEFAULT '',
    Disable int NOT NULL DEFAULT 0,
    Status nvarchar(50) NULL,
    Remark nvarchar(2000) NULL
);

CREATE TABLE CRMLicenseBindLog (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    UserId int NOT NULL DEFAULT 0,
    MachineCode nvarchar(200) NULL,
    OrgMCType nvarchar(50) NULL,
    OrgMCCode nvarchar(200) NULL,
    ProductId int NOT NULL DEFAULT 0,
    ProductCode nvarchar(50) NULL,
    SerialNumber nvarchar(50) NULL,
    LicenseCode ntext NULL,
    Remark nvarchar(500) NULL,
    OpTime datetime NULL,
    OpIp nvarchar(50) NULL,
    OpMan nvarchar(50) NULL
);

CREATE TABLE CRMLicenseModule (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    LicenseId int NOT NULL DEFAULT 0,
    ModuleId int NOT NULL DEFAULT 0,
    ModuleName nvarchar(100) NULL,
    ModuleNumber nvarchar(50) NULL
);

CREATE TABLE CRMMoneyHistory (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    UserId int NOT NULL DEFAULT 0,
    BizCode nvarchar(50) NULL,
    BizId nvarchar(50) NULL,
    Amount money NOT NULL DEFAULT 0,
    Time datetime NULL,
    Remark nvarchar(500) NULL
);

CREATE TABLE CRMScoreHistory (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    UserId int NOT NULL DEFAULT 0,
    BizCode nvarchar(50) NULL,
    BizId int NOT NULL DEFAULT 0,
    Amount money NOT NULL DEFAULT 0,
    Time datetime NULL,
    Remark nvarchar(500) NULL
);

CREATE TABLE CRMOnline (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    LoginName nvarchar(50) NULL,
    LoginTime datetime NULL,
    LoginIp nvarchar(50) NULL,
    ProductCode nvarchar(50) NULL,
    ActiveCount int NOT NULL DEFAULT 0,
    ClientFlag nvarchar(200) NULL,
    LastActiveTime datetime NULL,
    Token nvarchar(100) NULL
);

CREATE TABLE CRMSoftDog (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    HardwareId nvarchar(100) NULL,
    MachineCode nvarchar(200) NULL,
    ProductId int NOT NULL DEFAULT 0,
    ProductCode nvarchar(50) NULL,
    ProductName nvarchar(100) NULL,
    SerialNumber nvarchar(50) NULL,
    SerialName nvarchar(100) NULL,
    OrderFrom nvarchar(50) NULL,
    OrderNumber nvarchar(50) NULL,
    PostTime datetime NULL,
    Disable int NOT NULL DEFAULT 0,
    Remark nvarchar(500) NULL
);

CREATE TABLE CRMTradeOrder (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    LoginName nvarchar(50) NULL,
    FromName nvarchar(50) NULL,
    FromId nvarchar(100) NULL,
    BizTime datetime NULL,
    OpUserId int NOT NULL DEFAULT 0,
    OpTime datetime NULL,
    BizAmount money NOT NULL DEFAULT 0,
    SettleAmount money NOT NULL DEFAULT 0,
    BalanceAmount money NOT NULL DEFAULT 0,
    Remark nvarchar(500) NULL,
    Status nvarchar(50) NULL
);

CREATE TABLE FrameworkUser (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    LoginName nvarchar(50) NOT NULL,
    NickName nvarchar(50) NULL,
    Password nvarchar(50) NULL,
    OrgID int NOT NULL DEFAULT 0,
    DepartmentID int NOT NULL DEFAULT 0,
    Status nvarchar(50) NULL,
    WorkNumber nvarchar(50) NULL,
    Title nvarchar(50) NULL,
    JoinDate datetime NULL,
    LeaveDate datetime NULL,
    Position nvarchar(50) NULL,
    Resume ntext NULL,
    EMail nvarchar(100) NULL,
    IM1 nvarchar(100) NULL,
    IM2 nvarchar(100) NULL,
    TelephoneNumberOffice nvarchar(50) NULL,
    TelephoneNumberHome nvarchar(50) NULL,
    Mobile nvarchar(50) NULL,
    Nationality nvarchar(50) NULL,
    Address nvarchar(200) NULL,
    Remark nvarchar(500) NULL,
    RegIP nvarchar(50) NULL,
    RegTime datetime NULL,
    AccountBalance money NOT NULL DEFAULT 0,
    LastLoginTime datetime NULL,
    ScoreBalance int NOT NULL DEFAULT 0,
    InviteUserId int NULL
);

CREATE TABLE FrameworkRole (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    OrgID int NOT NULL DEFAULT 0,
    GroupNumber nvarchar(50) NULL,
    Name nvarchar(50) NULL,
    Description nvarchar(500) NULL,
    Remark nvarchar(500) NULL
);

CREATE TABLE FrameworkRoleRightMap (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    RoleID int NOT NULL DEFAULT 0,
    RightCodeID int NOT NULL DEFAULT 0
);

CREATE TABLE FrameworkRoleUserMap (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    UserID int NOT NULL DEFAULT 0,
    RoleID int NOT NULL DEFAULT 0
);

CREATE TABLE FrameworkModuleScript (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CategoryNumber nvarchar(100) NULL,
    Caption nvarchar(100) NULL,
    ScriptLanguage nvarchar(50) NULL,
    ModuleKey nvarchar(100) NULL,
    Version nvarchar(50) NULL,
    MinAppVersion nvarchar(50) NULL,
    IsLocalStore int NOT NULL DEFAULT 0,
    SourceCode ntext NULL,
    [Order] int NOT NULL DEFAULT 0
);

CREATE TABLE OEMProduct (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    ProductName nvarchar(100) NULL,
    ProductNumber nvarchar(50) NULL,
    SerialNumber nvarchar(50) NULL,
    UrlWebSite nvarchar(200) NULL,
    UrlBuy nvarchar(200) NULL,
    UserId int NOT NULL DEFAULT 0,
    ExpiredDate datetime NULL,
    Custom1 nvarchar(500) NULL,
    Custom2 nvarchar(500) NULL,
    Custom3 nvarchar(500) NULL,
    SettingPattern ntext NULL,
    Remark nvarchar(500) NULL
);

CREATE TABLE SysOrgnazition (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Name nvarchar(100) NULL,
    NameEN nvarchar(100) NULL,
    Address nvarchar(200) NULL,
    PostCode nvarchar(20) NULL,
    Telephone nvarchar(50) NULL,
    Fax nvarchar(50) NULL,
    HomePage nvarchar(200) NULL,
    Intro ntext NULL,
    DomainName nvarchar(100) NULL,
    Remark nvarchar(500) NULL
);

CREATE TABLE SysProduct (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Name nvarchar(100) NULL,
    Number nvarchar(50) NULL,
    Description nvarchar(500) NULL,
    [Order] int NOT NULL DEFAULT 0,
    RegCode nvarchar(100) NULL,
    Host nvarchar(200) NULL,
    Remark nvarchar(500) NULL
);

CREATE TABLE SysRightCode (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Number nvarchar(50) NULL,
    Name nvarchar(100) NULL,
    GroupNumber nvarchar(50) NULL,
    Description nvarchar(500) NULL,
    [Order] int NOT NULL DEFAULT 0,
    Remark nvarchar(500) NULL
);

CREATE TABLE SysDictionary (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    ProductID int NOT NULL DEFAULT 0,
    BizCode nvarchar(100) NULL,
    Value nvarchar(500) NULL,
    Name nvarchar(100) NULL,
    [Order] int NOT NULL DEFAULT 0,
    Description nvarchar(500) NULL,
    Attribute1 nvarchar(500) NULL,
    Attribute2 nvarchar(500) NULL,
    Attribute3 nvarchar(500) NULL
);

CREATE TABLE SysExpandAttribute (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    BizCode nvarchar(100) NULL,
    AttributeName nvarchar(100) NULL,
    ShowName nvarchar(100) NULL,
    Description nvarchar(500) NULL,
    [Key] nvarchar(100) NULL
);

CREATE TABLE SaleProduct (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Name nvarchar(100) NULL,
    ShowName nvarchar(100) NULL,
    Number nvarchar(50) NULL,
    Description nvarchar(2000) NULL,
    Keywords nvarchar(200) NULL,
    [Order] int NOT NULL DEFAULT 0,
    Remark nvarchar(500) NULL
);

CREATE TABLE SaleSerial (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Name nvarchar(100) NULL,
    Number nvarchar(50) NULL,
    ProductId int NOT NULL DEFAULT 0,
    Description nvarchar(2000) NULL,
    [Order] int NOT NULL DEFAULT 0,
    Remark nvarchar(500) NULL
);

CREATE TABLE SalePeriod (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Name nvarchar(100) NULL,
    Number nvarchar(50) NULL,
    ProductId int NOT NULL DEFAULT 0,
    Description nvarchar(2000) NULL,
    [Order] int NOT NULL DEFAULT 0,
    Remark nvarchar(500) NULL
);

CREATE TABLE SaleModule (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Name nvarchar(100) NULL,
    Number nvarchar(50) NULL,
    SerialId int NOT NULL DEFAULT 0,
    [Order] int NOT NULL DEFAULT 0,
    Description nvarchar(2000) NULL,
    Remark nvarchar(500) NULL
);

CREATE TABLE SalePriceSetting (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Name nvarchar(100) NULL,
    ProductNumber nvarchar(50) NULL,
    ProductName nvarchar(100) NULL,
    SerialNumber nvarchar(50) NULL,
    SerialName nvarchar(100) NULL,
    PeriodNumber nvarchar(50) NULL,
    PeriodName nvarchar(100) NULL,
    PeriodCount int NOT NULL DEFAULT 0,
    OnlineCount int NOT NULL DEFAULT 0,
    BindCount int NOT NULL DEFAULT 0,
    Price decimal(18,2) NOT NULL DEFAULT 0,
    Usage nvarchar(50) NULL,
    [Order] int NOT NULL DEFAULT 0,
    Description nvarchar(2000) NULL,
    ExtendValue1 nvarchar(500) NULL
);

CREATE TABLE SaleProductGroup (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Name nvarchar(100) NOT NULL UNIQUE,
    Remark nvarchar(500) NULL
);

CREATE TABLE SaleProductGroupMap (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    GroupId int NOT NULL DEFAULT 0,
    ProductId int NOT NULL DEFAULT 0
);

CREATE TABLE SaleOrder (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Number nvarchar(50) NULL,
    OrderTime datetime NULL,
    OrderFrom nvarchar(50) NULL,
    LoginName nvarchar(50) NULL,
    AgentUserId int NOT NULL DEFAULT 0,
    PriceSettingId int NOT NULL DEFAULT 0,
    ModuleName nvarchar(200) NULL,
    ModuleCode nvarchar(200) NULL,
    PeriodCount int NOT NULL DEFAULT 0,
    OnlineCount int NOT NULL DEFAULT 0,
    Amount money NOT NULL DEFAULT 0,
    IsNeedInvoice int NOT NULL DEFAULT 0,
    TaxpayerName nvarchar(100) NULL,
    TaxpayerNumber nvarchar(50) NULL,
    TaxpayerAddress nvarchar(200) NULL,
    TaxpayerAccount nvarchar(100) NULL,
    TaxAmount money NOT NULL DEFAULT 0,
    IsNeedExpress int NOT NULL DEFAULT 0,
    ReceiverName nvarchar(50) NULL,
    ReceiverPhone nvarchar(50) NULL,
    ReceiverAddress nvarchar(200) NULL,
    Status nvarchar(50) NULL,
    Remark nvarchar(500) NULL
);

CREATE TABLE SaleOrderDetail (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    HeadId int NOT NULL DEFAULT 0,
    MaterialId int NOT NULL DEFAULT 0,
    MaterialName nvarchar(100) NULL,
    MaterialModel nvarchar(100) NULL,
    MaterialSpec nvarchar(100) NULL,
    Price decimal(18,2) NOT NULL DEFAULT 0,
    Quantity decimal(18,4) NOT NULL DEFAULT 0,
    Remark nvarchar(500) NULL
);

CREATE TABLE SCMMaterial (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Name nvarchar(100) NULL,
    Number nvarchar(50) NULL,
    CategoryID int NOT NULL DEFAULT 0,
    SalePrice decimal(18,2) NOT NULL DEFAULT 0,
    PurchasePrice decimal(18,2) NOT NULL DEFAULT 0,
    Unit nvarchar(20) NULL,
    Specification nvarchar(200) NULL,
    Description nvarchar(2000) NULL,
    LaunchTime datetime NULL,
    IsAllowSale int NOT NULL DEFAULT 0,
    Keyword nvarchar(200) NULL,
    SaleType nvarchar(50) NULL,
    [Order] int NOT NULL DEFAULT 0
);

CREATE TABLE SCMModule (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Name nvarchar(100) NULL,
    Number nvarchar(50) NULL,
    CategoryId int NOT NULL DEFAULT 0,
    [Order] int NOT NULL DEFAULT 0,
    Remark nvarchar(500) NULL
);

CREATE TABLE TMTask (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Type nvarchar(50) NULL,
    Title nvarchar(200) NULL,
    Description ntext NULL,
    Param1 nvarchar(2000) NULL,
    Param2 nvarchar(2000) NULL,
    PosterId int NOT NULL DEFAULT 0,
    PostTime datetime NULL,
    Status nvarchar(50) NULL,
    PerformerId int NULL,
    AcceptTime datetime NULL
);

CREATE TABLE TMEvent (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    TaskId int NOT NULL DEFAULT 0,
    PosterId int NOT NULL DEFAULT 0,
    PostTime datetime NULL,
    Description ntext NULL,
    Param1 nvarchar(2000) NULL,
    Param2 nvarchar(2000) NULL
);

-- The "Content" connection (Framework Attach, Category, Department, ExpandSetting, Menu, Setting)

CREATE TABLE FrameworkCategory (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    BizCode nvarchar(100) NULL,
    Number nvarchar(200) NULL,
    Name nvarchar(100) NULL,
    Description nvarchar(2000) NULL,
    Remark nvarchar(500) NULL,
    [Level] int NOT NULL DEFAULT 0,
    OrgId int NOT NULL DEFAULT 0,
    [Order] int NOT NULL DEFAULT 0
);

CREATE TABLE FrameworkDepartment (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Name nvarchar(100) NULL,
    ParentID int NOT NULL DEFAULT 0,
    [Level] int NOT NULL DEFAULT 0,
    [Order] int NOT NULL DEFAULT 0,
    Description nvarchar(500) NULL,
    Remark nvarchar(500) NULL
);

CREATE TABLE FrameworkExpandSetting (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    AttributeKey nvarchar(100) NULL,
    BizID int NOT NULL DEFAULT 0,
    Value ntext NULL,
    Description nvarchar(500) NULL
);

CREATE TABLE FrameworkMenu (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Name nvarchar(100) NULL,
    URL nvarchar(500) NULL,
    ProductID int NOT NULL DEFAULT 0,
    ParentID int NOT NULL DEFAULT 0,
    [Level] int NOT NULL DEFAULT 0,
    Target nvarchar(50) NULL,
    [Order] int NOT NULL DEFAULT 0,
    IsShow int NOT NULL DEFAULT 0,
    HasChild int NOT NULL DEFAULT 0,
    RightCode nvarchar(50) NULL,
    Description nvarchar(500) NULL,
    Remark nvarchar(500) NULL,
    [Group] nvarchar(50) NULL
);

CREATE TABLE FrameworkSetting (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    OrgID int NOT NULL DEFAULT 0,
    [Key] nvarchar(100) NULL,
    Value ntext NULL,
    Name nvarchar(100) NULL,
    ProductID int NOT NULL DEFAULT 0,
    CategoryBizCode nvarchar(100) NULL,
    Description nvarchar(500) NULL,
    Remark nvarchar(500) NULL
);

CREATE TABLE FrameworkAttach (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    BizCode nvarchar(100) NULL,
    BizId int NOT NULL DEFAULT 0,
    Filepath nvarchar(500) NULL,
    FileSize bigint NOT NULL DEFAULT 0,
    Name nvarchar(200) NULL
);
