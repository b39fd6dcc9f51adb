-- worklog: schema, views and the rows a fresh install needs (batches split on GO lines)
-- a second run (the maintenance page's reinstall) starts from empty tables
DROP VIEW IF EXISTS v_smallcat
GO
DROP TABLE IF EXISTS users_users, users_dept, users_roles, users_usersinroles, users_getpwd, worklog_projects, worklog_projectcat, worklog_projectmembers, worklog_project_log, worklog_kpi, worklog_kpi_point, worklog_kpi_users, worklog_list, worklog_list_group, worklog_category, worklog_syscat, worklog_report, worklog_reportdetail, worklog_commlog, worklog_msg, outlook_list, outlook_meetingrequest, worklog_outlook_setting, worklog_outlook_secrity, worklog_contact_list, worklog_plancat, worklog_plan_info, worklog_plan_sec, worklog_tasks, worklog_assignme_tasks, tb_milestones, tb_target, tb_UpdateLogs
GO
CREATE TABLE users_users (
  uid int IDENTITY(1,1) PRIMARY KEY,
  username nvarchar(50) NOT NULL,
  password nvarchar(100) NULL DEFAULT (''),
  displayname nvarchar(100) NULL DEFAULT (''),
  Department nvarchar(200) NULL DEFAULT (''),
  email nvarchar(100) NULL DEFAULT (''),
  tel nvarchar(50) NULL DEFAULT (''),
  mobile nvarchar(50) NULL DEFAULT (''),
  fax nvarchar(50) NULL DEFAULT (''),
  office nvarchar(100) NULL DEFAULT (''),
  title nvarchar(100) NULL DEFAULT (''),
  staffcode nvarchar(50) NULL DEFAULT (''),
  company nvarchar(100) NULL DEFAULT (''),
  city nvarchar(50) NULL DEFAULT (''),
  sex nvarchar(10) NULL DEFAULT (''),
  intro nvarchar(max) NULL DEFAULT (''),
  avtor nvarchar(200) NULL DEFAULT ('images/avtor.jpg'),
  pinyin nvarchar(50) NULL DEFAULT (''),
  status nvarchar(50) NULL DEFAULT (''),
  ismgr int NULL DEFAULT (0),
  issec int NULL DEFAULT (0),
  isstaff int NULL DEFAULT (0),
  logintimes int NULL DEFAULT (0),
  createdate datetime NULL DEFAULT (getdate()),
  lastlogin datetime NULL DEFAULT (getdate())
)
GO
CREATE TABLE users_dept (
  id int IDENTITY(1,1) PRIMARY KEY,
  catname nvarchar(200) NULL,
  orderid int NULL DEFAULT (0),
  parentid int NULL DEFAULT (0)
)
GO
CREATE TABLE users_roles (
  id int IDENTITY(1,1) PRIMARY KEY,
  rolename nvarchar(50) NOT NULL,
  issystem int NULL DEFAULT (0)
)
GO
CREATE TABLE users_usersinroles (
  uid int NOT NULL,
  rolename nvarchar(50) NOT NULL
)
GO
CREATE TABLE users_getpwd (
  uid int NOT NULL,
  display int NOT NULL,
  createdate datetime NULL DEFAULT (getdate())
)
GO
CREATE TABLE worklog_projects (
  id int IDENTITY(1,1) PRIMARY KEY,
  projectname nvarchar(200) NULL,
  description nvarchar(max) NULL DEFAULT (''),
  createdate datetime NULL DEFAULT (getdate()),
  during numeric(18,2) NULL DEFAULT (0),
  status nvarchar(50) NULL DEFAULT (''),
  visible nvarchar(50) NULL DEFAULT (N'可见'),
  priority nvarchar(50) NULL DEFAULT (''),
  isclose int NULL DEFAULT (0),
  uid int NULL,
  username nvarchar(100) NULL,
  mgrid int NULL DEFAULT (0),
  mgrname nvarchar(100) NULL DEFAULT (''),
  lastupdateby nvarchar(100) NULL,
  startdate datetime NULL DEFAULT ('1900-01-01'),
  porder int NULL DEFAULT (0),
  rate numeric(18,2) NULL DEFAULT (0)
)
GO
CREATE TABLE worklog_projectcat (
  id int IDENTITY(1,1) PRIMARY KEY,
  pid int NOT NULL,
  catname nvarchar(200) NULL,
  abbr nvarchar(50) NULL,
  visible nvarchar(50) NULL DEFAULT (N'可见'),
  orderid int NULL DEFAULT (0),
  uid int NULL,
  username nvarchar(100) NULL,
  startdate datetime NULL
)
GO
CREATE TABLE worklog_projectmembers (
  id int IDENTITY(1,1) PRIMARY KEY,
  pid int NOT NULL,
  uid int NOT NULL
)
GO
CREATE TABLE worklog_project_log (
  id int IDENTITY(1,1) PRIMARY KEY,
  catid int NULL,
  entrydate datetime NULL,
  during numeric(18,2) NULL DEFAULT (0),
  description nvarchar(max) NULL,
  attach nvarchar(max) NULL DEFAULT (''),
  uid int NULL,
  username nvarchar(100) NULL,
  status nvarchar(50) NULL DEFAULT (''),
  projid int NULL,
  pname nvarchar(200) NULL,
  cname nvarchar(200) NULL,
  priority nvarchar(50) NULL,
  types nvarchar(50) NULL,
  islock int NULL DEFAULT (0),
  cdate datetime NULL DEFAULT (getdate())
)
GO
CREATE TABLE worklog_kpi (
  id int IDENTITY(1,1) PRIMARY KEY,
  khuid int NULL,
  khusername nvarchar(100) NULL,
  year int NULL,
  month int NULL,
  weekindex int NULL,
  opdate datetime NULL DEFAULT (getdate()),
  khdate datetime NULL,
  point2 int NULL,
  commuid2 int NULL,
  commusername2 nvarchar(100) NULL,
  comm2 nvarchar(max) NULL
)
GO
CREATE TABLE worklog_kpi_point (
  kpi_id int NOT NULL,
  projid int NULL,
  projname nvarchar(200) NULL,
  point int NULL,
  comm nvarchar(max) NULL,
  commusername nvarchar(100) NULL
)
GO
CREATE TABLE worklog_kpi_users (
  id int IDENTITY(1,1) PRIMARY KEY,
  kid int NOT NULL,
  cuid int NOT NULL
)
GO
CREATE TABLE worklog_list (
  id int IDENTITY(1,1) PRIMARY KEY,
  logdate datetime NULL,
  during numeric(18,2) NULL DEFAULT (0),
  name nvarchar(max) NULL,
  uid int NULL,
  username nvarchar(100) NULL,
  status nvarchar(50) NULL DEFAULT ('0'),
  catname nvarchar(200) NULL DEFAULT (''),
  syscat nvarchar(200) NULL DEFAULT (''),
  color nvarchar(20) NULL DEFAULT (''),
  ispub int NULL DEFAULT (0),
  istop int NULL DEFAULT (0),
  orderid int NULL DEFAULT (0)
)
GO
CREATE TABLE worklog_list_group (
  listid int NOT NULL,
  groupid int NOT NULL
)
GO
CREATE TABLE worklog_category (
  id int IDENTITY(1,1) PRIMARY KEY,
  uid int NULL,
  name nvarchar(200) NULL
)
GO
CREATE TABLE worklog_syscat (
  id int IDENTITY(1,1) PRIMARY KEY,
  syscat nvarchar(200) NULL,
  dept nvarchar(200) NULL,
  enabled int NULL DEFAULT (1),
  cuid int NULL,
  cdisplayname nvarchar(100) NULL
)
GO
CREATE TABLE worklog_report (
  id int IDENTITY(1,1) PRIMARY KEY,
  uid int NULL,
  username nvarchar(100) NULL,
  title nvarchar(200) NULL,
  keypoint nvarchar(max) NULL,
  summary nvarchar(max) NULL,
  nextplan nvarchar(max) NULL,
  subject nvarchar(200) NULL,
  contents nvarchar(max) NULL,
  types nvarchar(50) NULL,
  reportstart datetime NULL,
  reportend datetime NULL,
  planstart datetime NULL,
  planend datetime NULL,
  commstatus int NULL,
  createdate datetime NULL DEFAULT (getdate())
)
GO
CREATE TABLE worklog_reportdetail (
  id int IDENTITY(1,1) PRIMARY KEY,
  rid int NOT NULL,
  contents nvarchar(max) NULL,
  types nvarchar(50) NULL,
  per int NULL DEFAULT (0)
)
GO
CREATE TABLE worklog_commlog (
  id int IDENTITY(1,1) PRIMARY KEY,
  rid int NOT NULL,
  toid int NOT NULL,
  isprocess int NULL DEFAULT (0)
)
GO
CREATE TABLE worklog_msg (
  id int IDENTITY(1,1) PRIMARY KEY,
  fromid int NULL,
  toid int NULL,
  subject nvarchar(200) NULL,
  content nvarchar(max) NULL,
  isread int NULL DEFAULT (0),
  senddate datetime NULL DEFAULT (getdate())
)
GO
CREATE TABLE outlook_list (
  id int IDENTITY(1,1) PRIMARY KEY,
  name nvarchar(500) NULL,
  starttime datetime NULL,
  endtime datetime NULL,
  uid int NULL,
  username nvarchar(100) NULL,
  color nvarchar(20) NULL DEFAULT (''),
  ispub int NULL DEFAULT (0),
  eventtype nvarchar(50) NULL DEFAULT ('event'),
  attends nvarchar(max) NULL DEFAULT ('')
)
GO
CREATE TABLE outlook_meetingrequest (
  id int IDENTITY(1,1) PRIMARY KEY,
  uid int NOT NULL,
  meetingid int NOT NULL
)
GO
CREATE TABLE worklog_outlook_setting (
  uid int NOT NULL PRIMARY KEY,
  defaultpub int NULL DEFAULT (1),
  allowdeptaccess int NULL DEFAULT (1)
)
GO
CREATE TABLE worklog_outlook_secrity (
  id int IDENTITY(1,1) PRIMARY KEY,
  uid int NOT NULL,
  name nvarchar(100) NULL,
  attribute nvarchar(20) NULL
)
GO
CREATE TABLE worklog_contact_list (
  id int IDENTITY(1,1) PRIMARY KEY,
  uid int NULL,
  orderid int NULL DEFAULT (0)
)
GO
CREATE TABLE worklog_plancat (
  id int IDENTITY(1,1) PRIMARY KEY,
  catname nvarchar(200) NULL,
  parentid int NULL DEFAULT (0),
  uid int NULL,
  orderid int NULL DEFAULT (0),
  disabled int NULL DEFAULT (0)
)
GO
CREATE TABLE worklog_plan_info (
  id int IDENTITY(1,1) PRIMARY KEY,
  uid int NULL,
  planid int NULL,
  mid int NULL,
  milestone nvarchar(500) NULL,
  ismilestone int NULL DEFAULT (0),
  priority nvarchar(50) NULL,
  orderid int NULL DEFAULT (0),
  planstartdate datetime NULL,
  planenddate datetime NULL,
  actualstartdate datetime NULL,
  actualenddate datetime NULL,
  per int NULL DEFAULT (0),
  remarks nvarchar(max) NULL,
  reason nvarchar(max) NULL,
  isclose int NULL DEFAULT (0),
  islock int NULL DEFAULT (0)
)
GO
CREATE TABLE worklog_plan_sec (
  id int IDENTITY(1,1) PRIMARY KEY,
  uid int NOT NULL,
  planid int NOT NULL,
  types nvarchar(20) NULL
)
GO
CREATE TABLE worklog_tasks (
  tid int IDENTITY(1,1) PRIMARY KEY,
  uid int NULL,
  username nvarchar(100) NULL,
  subject nvarchar(500) NULL,
  attr nvarchar(200) NULL,
  begintime datetime NULL,
  endtime datetime NULL,
  per int NULL DEFAULT (0),
  priority nvarchar(50) NULL,
  during numeric(18,2) NULL DEFAULT (0),
  rang nvarchar(200) NULL,
  assignto nvarchar(max) NULL DEFAULT (''),
  status nvarchar(50) NULL DEFAULT ('unfinished'),
  isclose int NULL DEFAULT (0)
)
GO
CREATE TABLE worklog_assignme_tasks (
  id int IDENTITY(1,1) PRIMARY KEY,
  tid int NOT NULL,
  uid int NOT NULL,
  username nvarchar(max) NULL,
  isread int NULL DEFAULT (0),
  isprocess int NULL DEFAULT (0),
  point int NULL,
  createdate datetime NULL DEFAULT (getdate())
)
GO
CREATE TABLE tb_milestones (
  id int IDENTITY(1,1) PRIMARY KEY,
  treeid int NULL,
  userid int NULL,
  groupid int NULL,
  projectid int NULL,
  departid int NULL,
  createtime datetime NULL DEFAULT (getdate()),
  milestonetype nvarchar(50) NULL,
  milestones nvarchar(500) NULL
)
GO
CREATE TABLE tb_target (
  id int IDENTITY(1,1) PRIMARY KEY,
  mid int NOT NULL,
  target nvarchar(500) NULL,
  PlanStartDate datetime NULL,
  PlanEndDate datetime NULL,
  ActualStartDate datetime NULL,
  ActualEndDate datetime NULL,
  percentage int NULL DEFAULT (0),
  remarks nvarchar(max) NULL,
  reason nvarchar(max) NULL,
  isclose int NULL DEFAULT (0),
  islock int NULL DEFAULT (0),
  taskcreatedate datetime NULL DEFAULT (getdate()),
  orderid int NULL DEFAULT (0)
)
GO
CREATE TABLE tb_UpdateLogs (
  id int IDENTITY(1,1) PRIMARY KEY,
  mid int NULL,
  taskid int NULL,
  userid int NULL,
  groupid int NULL,
  projectid int NULL,
  departid int NULL,
  milestonecreatedate datetime NULL,
  milestonetype nvarchar(50) NULL,
  milestones nvarchar(500) NULL,
  target nvarchar(500) NULL,
  PlanStartDate datetime NULL,
  PlanEndDate datetime NULL,
  ActualStartDate datetime NULL,
  ActualEndDate datetime NULL,
  percentage int NULL,
  remarks nvarchar(max) NULL,
  isclose int NULL,
  taskcreatedate datetime NULL,
  operate nvarchar(50) NULL,
  note nvarchar(500) NULL,
  deleteUserid int NULL,
  reason nvarchar(max) NULL
)
GO
CREATE VIEW v_smallcat AS
SELECT id, catname AS smallcatname, parentid AS Pid, uid, disabled, orderid
FROM worklog_plancat
WHERE parentid <> 0
GO
INSERT INTO users_roles (rolename, issystem) VALUES (N'administrators', 1)
INSERT INTO users_roles (rolename, issystem) VALUES (N'general manager', 1)
INSERT INTO users_roles (rolename, issystem) VALUES (N'manager', 1)
INSERT INTO users_roles (rolename, issystem) VALUES (N'supervisor', 1)
INSERT INTO users_roles (rolename, issystem) VALUES (N'exclude', 1)
INSERT INTO users_roles (rolename, issystem) VALUES (N'audit', 1)
INSERT INTO users_roles (rolename, issystem) VALUES (N'supporter', 1)
INSERT INTO users_roles (rolename, issystem) VALUES (N'xjsupporter', 1)
GO
INSERT INTO users_dept (catname, orderid, parentid) VALUES (N'默认部门', 1, 0)
GO
INSERT INTO users_users (username, password, displayname, Department, avtor, createdate, lastlogin) VALUES (N'admin', N'21232f297a57a5a743894a0e4a801fc3', N'管理员', N'默认部门', N'images/avtor.jpg', getdate(), getdate())
GO
INSERT INTO users_usersinroles (uid, rolename) VALUES (1, N'administrators')
GO
