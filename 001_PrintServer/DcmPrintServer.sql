-- DcmPrintServer 数据库结构 (SQLite)。ConnectionStrings.config 中 Data Source 所指的数据库文件不存在时，按此脚本新建。
-- 表名、列名与原 Access 库相同；int 列读出为 Int32，bit 列为 bool，datetime 列为 DateTime。

-- 设备
create table Modality (
  ModalityID integer primary key autoincrement,
  IP nvarchar(20) not null default '',
  AETitle nvarchar(20) not null default '',
  Status nvarchar(50),
  Description nvarchar(120),
  lut nvarchar(255),
  clut nvarchar(255)
);

-- 设备每种胶片尺寸、打印类型所用的打印机和纸张
create table PrintSetting (
  PrintSettingID integer primary key autoincrement,
  ModalityID int not null,
  FilmSize nvarchar(20),
  Printer nvarchar(50),
  Paper nvarchar(50),
  PrintType varchar(20) not null
);

-- 收到的打印任务
create table [Session] (
  SessionUID nvarchar(80) not null primary key,
  IP nvarchar(50),
  AETitle nvarchar(50),
  FilmSize nvarchar(50),
  Format nvarchar(50),
  Copies int,
  Orientation nvarchar(50),
  FileName nvarchar(250),
  CreateDateTime datetime default (datetime('now', 'localtime')),
  Priority nvarchar(50),
  MediumType nvarchar(50),
  FilmDestination nvarchar(50),
  MagnificationType nvarchar(50),
  BoderDensity nvarchar(50),
  EmptyImageDensity nvarchar(50),
  MinDensity nvarchar(50),
  MaxDensity nvarchar(50),
  [Trim] nvarchar(50),
  ConfigurationInformation nvarchar(255),
  PrintStatus nvarchar(20),
  DelFlag bit not null default 0,
  PrintType varchar(20)
);

-- 打印机组
create table [Group] (
  GroupID integer primary key autoincrement,
  GroupName nvarchar(50) not null
);

create table GroupPrinter (
  GroupPrinterID integer primary key autoincrement,
  GroupID int not null,
  Printer nvarchar(50) not null
);

-- 打印机每种纸张所用的纸盒
create table [PaperSource] (
  Printer nvarchar(50) not null,
  PaperSize nvarchar(50),
  PaperSource nvarchar(50) not null,
  primary key (Printer, PaperSource)
);

-- 每种胶片尺寸的打印张数
create table [Counter] (
  FilmSize nvarchar(50) not null primary key,
  [Value] int not null default 0
);

-- 打印机的打印偏移
create table Offset (
  Printer nvarchar(50) not null,
  X int not null,
  Y int not null,
  primary key (Printer)
);
