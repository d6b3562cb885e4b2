-- DcmPrintServer 数据库结构 (SQLite)。ConnectionStrings.config 中 Data Source 所指的数据库文件不存在时，按此脚本新建。
-- 表名、列名与原 Access 库相同；int 列读出为 Int32，bit 列为 bool，datetime 列为 DateTime。
-- 文本列如 Access 一样比较时不分大小写（collate nocase）。

-- 设备
create table Modality (
  ModalityID integer primary key autoincrement,
  IP nvarchar(20) collate nocase not null default '',
  AETitle nvarchar(20) collate nocase not null default '',
  Status nvarchar(50) collate nocase,
  Description nvarchar(120) collate nocase,
  lut nvarchar(255) collate nocase,
  clut nvarchar(255) collate nocase
);

-- 设备每种胶片尺寸、打印类型所用的打印机和纸张
create table PrintSetting (
  PrintSettingID integer primary key autoincrement,
  ModalityID int not null,
  FilmSize nvarchar(20) collate nocase,
  Printer nvarchar(50) collate nocase,
  Paper nvarchar(50) collate nocase,
  PrintType varchar(20) collate nocase not null
);

-- 收到的打印任务
create table [Session] (
  SessionUID nvarchar(80) collate nocase not null primary key,
  IP nvarchar(50) collate nocase,
  AETitle nvarchar(50) collate nocase,
  FilmSize nvarchar(50) collate nocase,
  Format nvarchar(50) collate nocase,
  Copies int,
  Orientation nvarchar(50) collate nocase,
  FileName nvarchar(250) collate nocase,
  CreateDateTime datetime default (datetime('now', 'localtime')),
  Priority nvarchar(50) collate nocase,
  MediumType nvarchar(50) collate nocase,
  FilmDestination nvarchar(50) collate nocase,
  MagnificationType nvarchar(50) collate nocase,
  BoderDensity nvarchar(50) collate nocase,
  EmptyImageDensity nvarchar(50) collate nocase,
  MinDensity nvarchar(50) collate nocase,
  MaxDensity nvarchar(50) collate nocase,
  [Trim] nvarchar(50) collate nocase,
  ConfigurationInformation nvarchar(255) collate nocase,
  PrintStatus nvarchar(20) collate nocase,
  DelFlag bit not null default 0,
  PrintType varchar(20) collate nocase
);

-- 打印机组
create table [Group] (
  GroupID integer primary key autoincrement,
  GroupName nvarchar(50) collate nocase not null
);

create table GroupPrinter (
  GroupPrinterID integer primary key autoincrement,
  GroupID int not null,
  Printer nvarchar(50) collate nocase not null
);

-- 打印机每种纸张所用的纸盒
create table [PaperSource] (
  Printer nvarchar(50) collate nocase not null,
  PaperSize nvarchar(50) collate nocase,
  PaperSource nvarchar(50) collate nocase not null,
  primary key (Printer, PaperSource)
);

-- 每种胶片尺寸的打印张数
create table [Counter] (
  FilmSize nvarchar(50) collate nocase not null primary key,
  [Value] int not null default 0
);

-- 打印机的打印偏移
create table Offset (
  Printer nvarchar(50) collate nocase not null,
  X int not null,
  Y int not null,
  primary key (Printer)
);
