-- Tables for DRATAREN's desktop SQLite database (App_Data/db/sqlitedb.db). The .db file is made from
-- schema.sql and data.sql; from the repository root:
-- python3 -c "import sqlite3,pathlib as p;d=p.Path('013_DRATAREN/src/DRATAREN/App_Data/db');f=d/'sqlitedb.db';f.unlink(missing_ok=True);c=sqlite3.connect(f);c.executescript((d/'schema.sql').read_text()+(d/'data.sql').read_text());c.commit();c.close()"
CREATE TABLE token (
  tokenID TEXT PRIMARY KEY,
  CN TEXT,
  DE TEXT,
  EN TEXT,
  ES TEXT,
  FR TEXT,
  ID TEXT,
  IT TEXT,
  JP TEXT,
  KO TEXT,
  PT TEXT,
  RU TEXT,
  VN TEXT,
  FI TEXT,
  TH TEXT
);

CREATE TABLE countries (
  CCODE TEXT PRIMARY KEY,
  CN TEXT,
  DE TEXT,
  EN TEXT,
  ES TEXT,
  FR TEXT,
  ID TEXT,
  IT TEXT,
  JP TEXT,
  KO TEXT,
  PT TEXT,
  RU TEXT,
  VN TEXT,
  FI TEXT,
  TH TEXT,
  CGROUP TEXT,
  CULTURE TEXT,
  DEF_LANG TEXT,
  DEF_UNIT TEXT,
  DEF_HZ TEXT
);

CREATE TABLE info (
  infoID TEXT PRIMARY KEY,
  class TEXT,
  CN TEXT,
  DE TEXT,
  EN TEXT,
  ES TEXT,
  FR TEXT,
  ID TEXT,
  IT TEXT,
  JP TEXT,
  KO TEXT,
  PT TEXT,
  RU TEXT,
  VN TEXT,
  FI TEXT,
  TH TEXT
);

CREATE TABLE product (
  comprid INTEGER PRIMARY KEY,
  modul TEXT NOT NULL,
  series TEXT,
  serienid TEXT,
  comprkind TEXT,
  name0 TEXT NOT NULL,
  name8 TEXT,
  name9 TEXT,
  old TEXT,
  edition TEXT,
  notedition TEXT,
  software TEXT,
  onlyfor TEXT,
  notfor TEXT,
  mot INTEGER NOT NULL DEFAULT 0,
  limitclass TEXT,
  opmode TEXT,
  extra TEXT,
  CR INTEGER NOT NULL DEFAULT 0,
  CRsteplessMin INTEGER NOT NULL DEFAULT 0,
  fcmin INTEGER NOT NULL DEFAULT 0,
  fcmax INTEGER NOT NULL DEFAULT 0,
  PFan50Hz INTEGER NOT NULL DEFAULT 0,
  PFan60Hz INTEGER NOT NULL DEFAULT 0,
  foto TEXT,
  draw TEXT,
  draw_optional TEXT,
  "cad2d-id" TEXT,
  "cad3d-id" TEXT,
  cmrc02CombiGroupID TEXT,
  minitool TEXT,
  docp50 TEXT,
  docp60 TEXT,
  docb TEXT,
  doch TEXT,
  doce TEXT,
  docc TEXT,
  docv TEXT,
  docw TEXT,
  doci TEXT,
  docgrp TEXT,
  R12 TEXT,
  R22 TEXT,
  R134a TEXT,
  R502 TEXT,
  R404A TEXT,
  R507A TEXT,
  R717 TEXT,
  R407C TEXT,
  R410A TEXT,
  R744 TEXT,
  R290 TEXT,
  R1270 TEXT,
  R407A TEXT,
  R407F TEXT,
  R448A TEXT,
  R449A TEXT,
  R450A TEXT,
  R513A TEXT,
  R1234ze TEXT,
  R1234yf TEXT,
  R454B TEXT,
  R32 TEXT,
  R452B TEXT,
  R454C TEXT,
  R455A TEXT,
  R515B TEXT,
  R507 TEXT,
  R600a TEXT,
  R245fa TEXT,
  R1233zd TEXT,
  R452A TEXT,
  R449B TEXT,
  R1150 TEXT,
  N40 TEXT,
  S40 TEXT,
  R537A TEXT,
  R537B TEXT,
  R437A TEXT,
  R438A TEXT,
  R600 TEXT,
  R23 TEXT,
  RXA1 TEXT,
  RXA2 TEXT,
  RN13I TEXT,
  RN13Ia TEXT,
  R23aKlimaWP TEXT,
  R23bKlimaWP TEXT,
  RM12 TEXT,
  RM22 TEXT,
  RM32a TEXT,
  RM32b TEXT,
  RM22a TEXT,
  RM22b TEXT,
  other TEXT,
  R454A TEXT,
  R446A TEXT,
  R723 TEXT,
  R170 TEXT,
  R1234zeEHFC01234zeIMF50 TEXT
);

CREATE TABLE td_acc (
  type TEXT NOT NULL,
  unit TEXT,
  data01 TEXT,
  data02 TEXT,
  data03 TEXT,
  data04 TEXT,
  data05 TEXT,
  data06 TEXT,
  data07 TEXT,
  data08 TEXT,
  data09 TEXT,
  data10 TEXT,
  data11 TEXT,
  data12 TEXT
);

CREATE TABLE td_fs (
  type TEXT NOT NULL,
  unit TEXT,
  data01 TEXT,
  data02 TEXT,
  data03 TEXT,
  data04 TEXT
);

CREATE TABLE td_oa (
  type TEXT NOT NULL,
  unit TEXT,
  data01 TEXT,
  data02 TEXT,
  data03 TEXT,
  data04 TEXT
);

CREATE TABLE td_oca (
  type TEXT NOT NULL,
  unit TEXT,
  data01 TEXT,
  data02 TEXT,
  data03 TEXT,
  data04 TEXT
);

CREATE TABLE td_owc (
  type TEXT NOT NULL,
  unit TEXT,
  data01 TEXT,
  data02 TEXT,
  data03 TEXT,
  data04 TEXT
);

CREATE TABLE td_efi (
  type TEXT NOT NULL,
  unit TEXT,
  data01 TEXT,
  data02 TEXT,
  data03 TEXT,
  data04 TEXT
);

CREATE TABLE td_cp (
  type TEXT NOT NULL,
  unit TEXT,
  data01 TEXT,
  data02 TEXT,
  data03 TEXT,
  data04 TEXT
);

CREATE TABLE td_iq (
  type TEXT NOT NULL,
  unit TEXT,
  data01 TEXT,
  data02 TEXT,
  data03 TEXT,
  data04 TEXT
);

CREATE TABLE td_cs (
  type TEXT NOT NULL,
  unit TEXT,
  data01 TEXT,
  data02 TEXT,
  data03 TEXT,
  data04 TEXT,
  data05 TEXT,
  data06 TEXT,
  data07 TEXT,
  data08 TEXT,
  data09 TEXT,
  data10 TEXT,
  data11 TEXT,
  data12 TEXT
);

CREATE TABLE td_esc (
  type TEXT NOT NULL,
  unit TEXT,
  data01 TEXT,
  data02 TEXT,
  data03 TEXT,
  data04 TEXT,
  data05 TEXT,
  data06 TEXT,
  data07 TEXT,
  data08 TEXT,
  data09 TEXT,
  data10 TEXT,
  data11 TEXT,
  data12 TEXT
);

CREATE TABLE td_helicom (
  type TEXT NOT NULL,
  unit TEXT,
  data01 TEXT,
  data02 TEXT,
  data03 TEXT,
  data04 TEXT,
  data05 TEXT,
  data06 TEXT,
  data07 TEXT,
  data08 TEXT,
  data09 TEXT,
  data10 TEXT,
  data11 TEXT,
  data12 TEXT
);

CREATE TABLE td_hs (
  type TEXT NOT NULL,
  unit TEXT,
  data01 TEXT,
  data02 TEXT,
  data03 TEXT,
  data04 TEXT,
  data05 TEXT,
  data06 TEXT,
  data07 TEXT,
  data08 TEXT,
  data09 TEXT,
  data10 TEXT,
  data11 TEXT,
  data12 TEXT
);

CREATE TABLE td_lh (
  type TEXT NOT NULL,
  unit TEXT,
  data01 TEXT,
  data02 TEXT,
  data03 TEXT,
  data04 TEXT,
  data05 TEXT,
  data06 TEXT,
  data07 TEXT,
  data08 TEXT,
  data09 TEXT,
  data10 TEXT,
  data11 TEXT,
  data12 TEXT
);

CREATE TABLE td_lsh (
  type TEXT NOT NULL,
  unit TEXT,
  data01 TEXT,
  data02 TEXT,
  data03 TEXT,
  data04 TEXT,
  data05 TEXT,
  data06 TEXT,
  data07 TEXT,
  data08 TEXT,
  data09 TEXT,
  data10 TEXT,
  data11 TEXT,
  data12 TEXT
);

CREATE TABLE td_ohf (
  type TEXT NOT NULL,
  unit TEXT,
  data01 TEXT,
  data02 TEXT,
  data03 TEXT,
  data04 TEXT,
  data05 TEXT,
  data06 TEXT,
  data07 TEXT,
  data08 TEXT,
  data09 TEXT,
  data10 TEXT,
  data11 TEXT,
  data12 TEXT
);

CREATE TABLE td_ohk (
  type TEXT NOT NULL,
  unit TEXT,
  data01 TEXT,
  data02 TEXT,
  data03 TEXT,
  data04 TEXT,
  data05 TEXT,
  data06 TEXT,
  data07 TEXT,
  data08 TEXT,
  data09 TEXT,
  data10 TEXT,
  data11 TEXT,
  data12 TEXT
);

CREATE TABLE td_os (
  type TEXT NOT NULL,
  unit TEXT,
  data01 TEXT,
  data02 TEXT,
  data03 TEXT,
  data04 TEXT,
  data05 TEXT,
  data06 TEXT,
  data07 TEXT,
  data08 TEXT,
  data09 TEXT,
  data10 TEXT,
  data11 TEXT,
  data12 TEXT
);

CREATE TABLE td_shk (
  type TEXT NOT NULL,
  unit TEXT,
  data01 TEXT,
  data02 TEXT,
  data03 TEXT,
  data04 TEXT,
  data05 TEXT,
  data06 TEXT,
  data07 TEXT,
  data08 TEXT,
  data09 TEXT,
  data10 TEXT,
  data11 TEXT,
  data12 TEXT
);

CREATE TABLE td_sqd (
  type TEXT NOT NULL,
  unit TEXT,
  data01 TEXT,
  data02 TEXT,
  data03 TEXT,
  data04 TEXT,
  data05 TEXT,
  data06 TEXT,
  data07 TEXT,
  data08 TEXT,
  data09 TEXT,
  data10 TEXT,
  data11 TEXT,
  data12 TEXT
);

CREATE TABLE td_velvora (
  type TEXT NOT NULL,
  unit TEXT,
  data01 TEXT,
  data02 TEXT,
  data03 TEXT,
  data04 TEXT,
  data05 TEXT,
  data06 TEXT,
  data07 TEXT,
  data08 TEXT,
  data09 TEXT,
  data10 TEXT,
  data11 TEXT,
  data12 TEXT
);

CREATE TABLE td_wv (
  type TEXT NOT NULL,
  unit TEXT,
  data01 TEXT,
  data02 TEXT,
  data03 TEXT,
  data04 TEXT,
  data05 TEXT,
  data06 TEXT,
  data07 TEXT,
  data08 TEXT,
  data09 TEXT,
  data10 TEXT,
  data11 TEXT,
  data12 TEXT
);

CREATE TABLE LIMITLEGEND (
  legendid INTEGER PRIMARY KEY,
  fillstyle INTEGER NOT NULL,
  linestyle INTEGER NOT NULL,
  prio INTEGER NOT NULL,
  token TEXT,
  add1_si TEXT,
  add1_ip TEXT,
  add2_si TEXT,
  add2_ip TEXT
);

CREATE TABLE LIMITS (
  limitid INTEGER PRIMARY KEY,
  limitid_si TEXT,
  limitid_ip TEXT,
  SI_filename TEXT,
  IP_filename TEXT,
  SI_tomin REAL,
  SI_tomax REAL,
  SI_tcmin REAL,
  SI_tcmax REAL,
  IP_tomin REAL,
  IP_tomax REAL,
  IP_tcmin REAL,
  IP_tcmax REAL,
  condition_si TEXT,
  condition_ip TEXT,
  title TEXT
);

CREATE TABLE LIMITALLOC (
  allocid INTEGER PRIMARY KEY,
  modul TEXT NOT NULL,
  ref TEXT NOT NULL,
  limitclass TEXT,
  opmode TEXT,
  cr INTEGER NOT NULL DEFAULT 0,
  crstep INTEGER NOT NULL DEFAULT 0,
  usergrp TEXT,
  limitid INTEGER NOT NULL
);

CREATE TABLE cad (
  cadid TEXT PRIMARY KEY,
  cadfile TEXT,
  format TEXT,
  types TEXT,
  note TEXT,
  legend TEXT,
  fileformat TEXT,
  sort INTEGER
);

CREATE TABLE docugrp (
  docgrp TEXT PRIMARY KEY,
  doc01 TEXT,
  doc02 TEXT,
  doc03 TEXT
);

CREATE TABLE docu_vers (
  vers_doc TEXT NOT NULL,
  vers_no TEXT NOT NULL,
  vers_lng TEXT NOT NULL,
  fullcode TEXT,
  fileformat TEXT,
  majorgrp TEXT,
  minorgrp TEXT,
  sapnr TEXT,
  date TEXT,
  timestamp INTEGER NOT NULL DEFAULT 0,
  note TEXT,
  deleted TEXT,
  ignore TEXT,
  online INTEGER NOT NULL DEFAULT 1,
  notfor TEXT,
  onlyfor TEXT,
  wsblacklist TEXT,
  wswhitelist TEXT,
  print INTEGER NOT NULL DEFAULT 1,
  hasvideo INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE docu_lang (
  vers_doc TEXT NOT NULL,
  vers_no TEXT NOT NULL,
  vers_lng TEXT NOT NULL,
  lang TEXT NOT NULL,
  title TEXT
);

CREATE TABLE cpalloc (
  modul TEXT NOT NULL,
  type TEXT NOT NULL,
  speed TEXT NOT NULL,
  motor01 INTEGER NOT NULL DEFAULT 0,
  motor02 INTEGER NOT NULL DEFAULT 0,
  motor03 INTEGER NOT NULL DEFAULT 0,
  motor04 INTEGER NOT NULL DEFAULT 0,
  motor05 INTEGER NOT NULL DEFAULT 0,
  motor06 INTEGER NOT NULL DEFAULT 0,
  motor07 INTEGER NOT NULL DEFAULT 0,
  motor08 INTEGER NOT NULL DEFAULT 0,
  motor09 INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE hp_series2category (
  SerieID TEXT NOT NULL,
  CategoryID INTEGER NOT NULL,
  sort INTEGER NOT NULL DEFAULT 0,
  Refr TEXT,
  Cap_SI TEXT,
  Cap_IP TEXT,
  enSeries TEXT,
  enComprKind TEXT,
  enOpMode TEXT,
  Freq TEXT,
  T0_SI TEXT,
  T0_IP TEXT,
  TC_SI TEXT,
  TC_IP TEXT,
  TCU_SI TEXT,
  TCU_IP TEXT,
  dTH_SI TEXT,
  dTH_IP TEXT,
  TVH_SI TEXT,
  TVH_IP TEXT,
  Tamb_SI TEXT,
  Tamb_IP TEXT,
  TGCout_SI TEXT,
  TGCout_IP TEXT
);

CREATE TABLE WinUpdateInfo (
  WinProduct TEXT NOT NULL,
  InfoClass TEXT NOT NULL,
  WinVersion TEXT,
  WinDownload TEXT,
  CN TEXT,
  DE TEXT,
  EN TEXT,
  ES TEXT,
  FR TEXT,
  ID TEXT,
  IT TEXT,
  JP TEXT,
  KO TEXT,
  PT TEXT,
  RU TEXT,
  VN TEXT,
  FI TEXT,
  TH TEXT,
  LastChange TEXT
);

CREATE TABLE ApplicationUpdateInfo (
  ApplicationName TEXT NOT NULL,
  Version TEXT NOT NULL,
  ZipFileUrl TEXT,
  ExeFileUrl TEXT,
  Signature TEXT,
  WebPublishDate TEXT,
  DesktopPublishDate TEXT,
  UserID TEXT,
  CN TEXT,
  DE TEXT,
  EN TEXT,
  ES TEXT,
  FR TEXT,
  ID TEXT,
  IT TEXT,
  JP TEXT,
  KO TEXT,
  PT TEXT,
  RU TEXT,
  VN TEXT,
  FI TEXT,
  TH TEXT
);

CREATE TABLE UserPermissions (
  PermID INTEGER PRIMARY KEY,
  MailUser TEXT,
  MailDomain TEXT NOT NULL,
  UserGroup TEXT
);

CREATE TABLE UserProjects (
  ProjectID INTEGER PRIMARY KEY,
  MyTordalioAzID TEXT,
  Title TEXT,
  IsDeleted INTEGER NOT NULL DEFAULT 0,
  ChangeDate TEXT
);

CREATE TABLE RequestTracing (
  RequestId INTEGER PRIMARY KEY,
  Data TEXT
);

CREATE TABLE cmrc02_options (
  OptionID TEXT PRIMARY KEY,
  objType TEXT,
  token_input TEXT,
  token_selection TEXT,
  token_extendOfDelivery TEXT,
  token_functionality TEXT,
  isChildOf TEXT,
  sort INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE cmrc02_combinations (
  combiid INTEGER PRIMARY KEY,
  compressorType TEXT NOT NULL,
  BasicModule TEXT,
  Mode TEXT,
  ExtensionBoard TEXT,
  CRII INTEGER NOT NULL DEFAULT 0,
  SU INTEGER NOT NULL DEFAULT 0,
  DF INTEGER NOT NULL DEFAULT 0,
  RE INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE iq_module (
  compressorType TEXT PRIMARY KEY
);

CREATE TABLE dim_info (
  modul TEXT PRIMARY KEY,
  CN TEXT,
  DE TEXT,
  EN TEXT,
  ES TEXT,
  FR TEXT,
  ID TEXT,
  IT TEXT,
  JP TEXT,
  KO TEXT,
  PT TEXT,
  RU TEXT,
  VN TEXT,
  FI TEXT,
  TH TEXT
);

CREATE TABLE dim_sqd (
  Legend TEXT NOT NULL,
  unit TEXT NOT NULL,
  dim_L TEXT,
  dim_D TEXT,
  dim_H TEXT,
  con_In TEXT,
  con_Out TEXT
);

CREATE TABLE dim_sqd_control (
  label TEXT NOT NULL,
  "table" TEXT NOT NULL,
  headline TEXT
);

CREATE TABLE dim_owd (
  Legend TEXT NOT NULL,
  unit TEXT NOT NULL,
  dim_L TEXT,
  dim_D TEXT,
  dim_H TEXT,
  con_In TEXT,
  con_Out TEXT
);

CREATE TABLE dim_owd_control (
  label TEXT NOT NULL,
  "table" TEXT NOT NULL,
  headline TEXT
);
