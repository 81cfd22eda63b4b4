-- 游戏数据: 建库时整段执行
-- 特效表: text 是 "键=值" 行, 以 '&' 连接 (见 TableEffect)
CREATE TABLE TableEffect (id INTEGER PRIMARY KEY, name TEXT, text TEXT);
INSERT INTO TableEffect VALUES (1, '炮台出现', 'prefab=effect/battery_create&time=0.5');
INSERT INTO TableEffect VALUES (2, '炮台出现完毕', 'prefab=effect/battery_done&time=0.5');
INSERT INTO TableEffect VALUES (3, '状态跟随', 'prefab=effect/state_follow&time=1&param=跟随');
INSERT INTO TableEffect VALUES (1000, '子弹击中', 'prefab=effect/hit&time=0.5');

-- ==== the tables of the fight. Lists are comma separated, tokens 名称(参数,...) joined by ';',
-- ==== formulas as in AttrValue.Read, attr fields as "名称+公式;名称*公式;名称=公式" (see AttrValue)
CREATE TABLE TableTask (id INTEGER PRIMARY KEY, title TEXT, boss TEXT, music TEXT, isFly INTEGER, gameTypeParam TEXT,
  addWaveNum INTEGER, isWaveReport INTEGER, isCheckMonsterDie INTEGER, timeTotal REAL, 血量系数 REAL, BOSS血量系数 REAL,
  states TEXT, tokenTitle TEXT, tokenStart TEXT, tokenCreate TEXT, tokenOrder TEXT, tokenDropDie TEXT, tokenDropTime TEXT);
-- 怪物: model 为 Resources 下的模型, 无模型为脚本怪; ai 为AI脚本
CREATE TABLE TableMonster (id TEXT PRIMARY KEY, model TEXT, hp REAL, speed REAL, harmSecond REAL, ai TEXT, followEffect TEXT);
CREATE TABLE TableHero (id TEXT PRIMARY KEY, hp INTEGER, hpMax INTEGER, speed REAL, scale REAL, angle REAL, skill TEXT);
-- 武器: bullet 为子弹模型, fireTime 为开火间隔(秒), tokenHit 为子弹击中时的指令
CREATE TABLE TableWeapon (id TEXT PRIMARY KEY, playerModel TEXT, bullet TEXT, bulletSpeed REAL, fireTime REAL, rotationRate REAL, attr TEXT, tokenHit TEXT);
-- 技能: needMoney 为升到下一级的幸运星公式, weapon 为每级的武器
CREATE TABLE TableSkill (id TEXT PRIMARY KEY, name TEXT, detail TEXT, type TEXT, icon TEXT, 名称图标 TEXT, 底板名称 TEXT,
  levelMax INTEGER, weaponLevel INTEGER, isCanLevelUp INTEGER, next TEXT, needMoney TEXT, weapon TEXT, attr TEXT);
-- 状态: type 为 Define.STATE_TYPE 的位 (1 每波, 2 增益, 4 减益, 8 控制); time/spaceTime/spaceCount 为公式
CREATE TABLE TableState (id TEXT PRIMARY KEY, type INTEGER, isHelpful INTEGER, checkAttacker INTEGER, attr TEXT,
  beginEffect TEXT, overEffect TEXT, followEffect TEXT, followSound TEXT, spaceEffect TEXT, soundBegin TEXT, soundOver TEXT,
  spaceIsBegin INTEGER, spaceIsTimeEqual INTEGER, spaceHarm TEXT, tokenBegin TEXT, tokenOver TEXT, tokenClick TEXT,
  spaceToken TEXT, time TEXT, spaceTime TEXT, spaceCount TEXT);
-- 炮台: 一行一级, next 为下一级; 价格为 "数量,货币类型" (UIPrice.Detail)
CREATE TABLE TableBattery (id TEXT PRIMARY KEY, model TEXT, weapon TEXT, level INTEGER, levelUpLevel INTEGER, levelUpNext TEXT,
  next TEXT, root TEXT, isAttrCheckSame INTEGER, createMaxInfo TEXT, createPrice TEXT, createMaxPrice TEXT, sellPrice TEXT,
  repairPrice TEXT, piecePrice TEXT, pieceNum INTEGER, quality INTEGER, hp INTEGER, 伤害 INTEGER, 攻击速度 INTEGER,
  iconBig TEXT, nameIcon TEXT, detail TEXT, 品质框 TEXT, 品质名称 TEXT, 类型名称 TEXT, 状态图标 TEXT, 状态名称 TEXT,
  状态描述 TEXT, 攻击状态图标 TEXT, 攻击状态描述 TEXT);
CREATE TABLE TableCard (id TEXT PRIMARY KEY, name TEXT, icon TEXT, detail TEXT, token TEXT);
CREATE TABLE TableItem (id TEXT PRIMARY KEY, model TEXT, token TEXT, card TEXT, battery TEXT);
-- 阵形: model 为带 TeamPoint 的阵形模型
CREATE TABLE TablePhalanx (id TEXT PRIMARY KEY, model TEXT, aniToken TEXT, dieToken TEXT, speedFollow REAL);
-- 队列: 一队 count 个怪, 间隔 space 秒
CREATE TABLE TableTeam (id TEXT PRIMARY KEY, count INTEGER, space REAL);
-- 飞行关卡: array 为依次出现的队名, 队见 TableFlyTeam
CREATE TABLE TableFly (id TEXT PRIMARY KEY, array TEXT, startLength REAL, speed REAL, endTime REAL, overLength REAL,
  rmbCount TEXT, hpCount TEXT, spaceNext TEXT, spaceUnit TEXT);
CREATE TABLE TableFlyTeam (id TEXT PRIMARY KEY, name TEXT, row TEXT, col TEXT);
-- 关卡: 1 第一关, 2 第二关(顺序创建, 限时), 3 BOSS关, 4 飞行关, 5 阵形关; 5 结束后回到 2 (config 关卡/循环关卡)
INSERT INTO TableTask (id, title, music, addWaveNum, isWaveReport, isCheckMonsterDie, timeTotal, 血量系数, BOSS血量系数, tokenCreate) VALUES
  (1, '第一关', 'fight', 1, 1, 1, 60, 1, 1, '创建怪物(小怪,顶正中,1,3)');
INSERT INTO TableTask (id, title, music, addWaveNum, isWaveReport, isCheckMonsterDie, timeTotal, 血量系数, BOSS血量系数, states, tokenCreate) VALUES
  (2, '第二关', 'fight', 1, 1, 1, 12, 1.5, 1, '狂暴', '创建怪物(小怪,顶正中,1,2);创建怪物(快怪,顶正中,0.5,2)');
INSERT INTO TableTask (id, title, boss, music, addWaveNum, isWaveReport, isCheckMonsterDie, timeTotal, 血量系数, BOSS血量系数, tokenOrder) VALUES
  (3, 'BOSS', '大王', 'fight_warning', 1, 1, 1, 0, 1, 1, '创建怪物(快怪,顶左,1,1);创建怪物(快怪,顶右,1,1)');
-- 怪物
INSERT INTO TableMonster (id, model, hp, speed, harmSecond) VALUES ('小怪', 'model/monster', 10, 2, 1);
INSERT INTO TableMonster (id, model, hp, speed, harmSecond) VALUES ('快怪', 'model/monster', 5, 4, 1);
INSERT INTO TableMonster (id, model, hp, speed, harmSecond, ai) VALUES ('大王', 'model/boss', 100, 1, 5, '移动到点(0,6,3);水平移动(2,-4,4)');
-- 英雄: skill 为 技能树,默认技能
INSERT INTO TableHero VALUES ('英雄', 3, 3, 0, 1, 0, '枪手,机枪');
-- 武器
INSERT INTO TableWeapon VALUES ('机枪1', 'model/player', 'model/bullet', 20, 0.25, 1, 'HARM_SENOND+5', NULL);
INSERT INTO TableWeapon VALUES ('机枪2', 'model/player', 'model/bullet', 24, 0.2, 1.5, 'HARM_SENOND+8', '子弹爆炸(1.5,0.5);击中缩放(0.8,0.2)');
-- 技能
INSERT INTO TableSkill VALUES ('机枪', '机枪', '射速更快', '武器', 'ui/skill_gun', 'ui/skill_gun_name', 'skill_bg', 3, 1, 1, '', '10+level*5', '机枪1,机枪2,机枪2', 'HARM_SENOND+level');
-- 状态
INSERT INTO TableState (id, type, isHelpful, attr, time) VALUES ('复活无敌', 2, 1, 'SHIELD=1', '3');
INSERT INTO TableState (id, type, isHelpful, attr, time) VALUES ('狂暴', 1, 0, 'MOVE_SCALE*1.5', '0');
INSERT INTO TableState (id, type, isHelpful, attr, time) VALUES ('减速', 4, 0, 'MOVE_SCALE*0.5', '2');
-- 炮台 (更多行由炮台的部分加入)
INSERT INTO TableBattery (id, model, weapon, level, next, root, createPrice, sellPrice, repairPrice, piecePrice, pieceNum, quality, hp, 伤害, 攻击速度, iconBig) VALUES
  ('骨头战士1', 'model/battery', '机枪1', 1, '', '骨头战士1', '10', '5', '5', '100', 10, 0, 20, 5, 4, 'ui/battery1');

-- ==== batteries, items, cards, the hero tree's skills
-- 炮台: 骨头战士1..5 为准备界面的五个星级 (level 1..5, next 相连); 骨头战士1+ / 1++ 为战斗中的升级 (level 0)
UPDATE TableBattery SET levelUpNext = '骨头战士1+', createMaxInfo = '骨头战士1++', createMaxPrice = '25', next = '骨头战士2',
  createPrice = '10', sellPrice = '10', repairPrice = '6', piecePrice = '100', nameIcon = 'ui/battery1_name', hp = 10,
  detail = '近战的骨头战士', 品质框 = 'frame0', 品质名称 = 'quality0', 类型名称 = 'type_gun', 状态图标 = '', 攻击状态图标 = ''
  WHERE id = '骨头战士1';
INSERT INTO TableBattery (id, model, weapon, level, levelUpLevel, levelUpNext, next, root, createMaxInfo, createPrice, createMaxPrice,
  sellPrice, repairPrice, piecePrice, pieceNum, quality, hp, 伤害, 攻击速度, iconBig, nameIcon, 状态图标, 攻击状态图标) VALUES
  ('骨头战士1+', 'model/battery', '机枪2', 0, 1, '骨头战士1++', '', '骨头战士1', '骨头战士1++', '15', '20', '15', '8', '100', 10, 0, 12, 7, 5, 'ui/battery1', 'ui/battery1_name', '', ''),
  ('骨头战士1++', 'model/battery', '机枪2', 0, 2, '', '', '骨头战士1', '', '20', '', '20', '10', '100', 10, 0, 14, 9, 6, 'ui/battery1', 'ui/battery1_name', '', ''),
  ('骨头战士2', 'model/battery', '机枪1', 2, 0, '', '骨头战士3', '骨头战士1', '', '10', '', '10', '6', '200', 20, 0, 12, 6, 4, 'ui/battery1', 'ui/battery1_name', '', ''),
  ('骨头战士3', 'model/battery', '机枪1', 3, 0, '', '骨头战士4', '骨头战士1', '', '10', '', '10', '6', '300', 30, 0, 14, 7, 5, 'ui/battery1', 'ui/battery1_name', '', ''),
  ('骨头战士4', 'model/battery', '机枪2', 4, 0, '', '骨头战士5', '骨头战士1', '', '10', '', '10', '6', '400', 40, 0, 16, 8, 5, 'ui/battery1', 'ui/battery1_name', '', ''),
  ('骨头战士5', 'model/battery', '机枪2', 5, 0, '', '', '骨头战士1', '', '10', '', '10', '6', '0', 0, 0, 18, 9, 6, 'ui/battery1', 'ui/battery1_name', '', ''),
  ('火焰塔1', 'model/battery', '机枪1', 1, 0, '', '', '火焰塔1', '', '12', '', '12', '6', '150', 5, 1, 15, 8, 3, 'ui/battery2', 'ui/battery2_name', 'ui/state_fire', 'ui/atk_fire');
INSERT INTO TableBattery (id, model, weapon, level, root, createPrice, sellPrice, repairPrice, piecePrice, pieceNum, quality, hp, 伤害, 攻击速度,
  iconBig, nameIcon, 状态图标, 攻击状态图标) VALUES ('冰冻塔1', 'model/battery', '机枪1', 1, '冰冻塔1', '12', '12', '6', '150', 5, 0, 10, 6, 4, 'ui/battery3', 'ui/battery3_name', '', '');
UPDATE TableBattery SET 状态名称 = 'ui/state_fire_name', 状态描述 = '灼烧', 攻击状态描述 = '点燃敌人', detail = '喷火的塔' WHERE id = '火焰塔1';
-- 道具: token 为拾取时的指令 (发送者为道具, 参数的 self 为道具)
INSERT INTO TableItem (id, model, token, card, battery) VALUES
  ('金币', 'model/item/gold', '加钱(10,0,2)', '', ''),
  ('幸运星', 'model/item/star', '加幸运星(5)', '', ''),
  ('卡牌', 'model/item/card', '加卡牌()', '卡1', ''),
  ('炮台碎片', 'model/item/piece', '加炮塔碎片()', '', '火焰塔1'),
  ('桃心', 'model/item/heart', '加血(1)', '', ''),
  ('飞行钻石', 'model/item/diamond', '加钱(1,1)', '', ''),
  ('飞行桃心', 'model/item/heart', '加血(1)', '', '');
INSERT INTO TableCard (id, name, icon, detail, token) VALUES ('卡1', '加血', 'ui/card1', '主角加一点血', '加血(1)');
-- 技能树 枪手: 机枪 满级后选 散弹 或 激光
UPDATE TableSkill SET next = '散弹,激光' WHERE id = '机枪';
INSERT INTO TableSkill VALUES ('散弹', '散弹', '一次多发', '武器', 'ui/skill_shot', 'ui/skill_shot_name', 'skill_bg', 2, 2, 1, '', '10+level*5', '散弹1,散弹1', 'HARM_SENOND+level*2');
INSERT INTO TableSkill VALUES ('激光', '激光', '穿透的光', '武器', 'ui/skill_laser', 'ui/skill_laser_name', 'skill_bg', 2, 3, 1, '', '10+level*5', '激光1,激光1', 'HARM_SENOND+level*3');
INSERT INTO TableWeapon VALUES ('散弹1', 'model/player_shot', 'model/bullet', 18, 0.3, 1, 'HARM_SENOND+6', '子弹分裂(散弹1,3,40);击退(0.5,0.1)');
INSERT INTO TableWeapon VALUES ('激光1', 'model/player_laser', 'model/bullet', 30, 0.15, 1, 'HARM_SENOND+10', '激光缩放(4,0.2);子弹延迟伤害(0.5,0.5);击晕(0.3)');
-- 飞行关卡: BOSS关 3 (地面) -> 4 飞行 -> 阵形关 5 (地面)
INSERT INTO TableTask (id, title, music, isFly, gameTypeParam, addWaveNum, isWaveReport, isCheckMonsterDie, timeTotal, 血量系数, BOSS血量系数) VALUES
  (4, '', 'fight', 1, '飞行1', 0, 0, 1, 0, 1, 1);
INSERT INTO TableMonster (id, model, hp, speed, harmSecond) VALUES ('主角飞船', 'model/ship', 100, 8, 0);
INSERT INTO TableFly VALUES ('飞行1', '钻石队,桃心队,钻石队,桃心队', 12, 6, 6, 25, '1', '1', '3', '1.5');
INSERT INTO TableFlyTeam VALUES ('钻石队', '飞行钻石', '2', '3'), ('桃心队', '飞行桃心', '1', '1');
-- 阵形: 5 一个三角阵, 最后一个怪死时加齿轮
INSERT INTO TablePhalanx VALUES ('三角阵', 'model/phalanx', '', '加钱(5)', 3);
INSERT INTO TableTask (id, title, music, addWaveNum, isWaveReport, isCheckMonsterDie, timeTotal, 血量系数, BOSS血量系数, tokenCreate, tokenDropDie) VALUES
  (5, '阵形', 'fight', 1, 1, 1, 0, 1, 1, '创建阵形(三角阵,顶正中,1,1)', '');
-- 第一关的怪物死亡时掉落道具
UPDATE TableTask SET tokenDropDie = '关卡死亡掉落(shuffle(金币,幸运星,卡牌,炮台碎片,桃心),0.5)' WHERE id = 1;
-- ==== object tokens, monster actions, dummy children
-- 子弹ID 与怪物的武器都是武器表的行 (怪物的武器: 与怪物同名的行); 属性的 HARM_SENOND 为一颗子弹的伤害
INSERT INTO TableWeapon VALUES ('怪物子弹', '', 'model/bullet', 8, 0.4, 1, 'HARM_SENOND+1', NULL);
INSERT INTO TableWeapon VALUES ('炮台怪', '', 'model/bullet', 10, 0.5, 1, 'HARM_SENOND+1', NULL);
INSERT INTO TableWeapon VALUES ('游荡怪', '', 'model/bullet', 6, 1, 1, 'HARM_SENOND+1', NULL);
-- 炮台怪: BOSS挂点上的子怪, 原地不动, BOSS叫它时开火; 游荡怪: BOSS召唤的, 转着走向随机战道, 隔一段时间开火
INSERT INTO TableMonster (id, model, hp, speed, harmSecond, ai) VALUES ('炮台怪', 'model/monster', 20, 0, 1, '准备动作(idle,1)');
INSERT INTO TableMonster (id, model, hp, speed, harmSecond, ai) VALUES ('游荡怪', 'model/monster', 8, 2, 1, '旋转动画(0,0,90);循环开火(1.5,3);随机战道移动(2)');
INSERT INTO TableState (id, type, isHelpful, attr, time) VALUES ('炮塔无伤害', 4, 0, 'HARM_SENOND*0', '0');
-- BOSS: 换上带挂点的模型, 挂上子怪和受击部位, 然后循环: 到位, 准备, 子怪和自己开火, 召唤, 等召唤的死完, 冲向目标
UPDATE TableMonster SET ai = '显示BOSS血条();更换模型(model/boss_dummy);创建子怪(炮台怪,左炮);创建子怪(炮台怪,右炮);创建受击部位(核心,1.5);'
  || '设定AI(移动到点(0,6,3);准备动作(attack,1);子怪特效(左炮,1000);子怪开火(左炮);子怪开火(右炮);开火(怪物子弹,3);战道开火(怪物子弹,2);'
  || '镜头震动(0.3,0.5);召唤怪物(游荡怪,1,顶左);动作等待怪物(idle);随机目标移动(4,0.5));移动到点(0,6,3)' WHERE id = '大王';

-- ==== game and bullet tokens
-- the boss drops monsters every 6 s
UPDATE TableTask SET tokenStart = 'BOSS定时脚本(6,BOSS落怪(小怪,2))' WHERE id = 3;
-- a team of three, made one every 0.5 s
INSERT INTO TableTeam (id, count, space) VALUES ('三只', 3, 0.5);

-- ==== cards, the AI, drops, formations and the tutorial
-- 卡牌: 缩小消灭 / 怪物聚集 / 友军 / 空中支援 / 工程兵; 掉落卡牌的道具
INSERT INTO TableCard (id, name, icon, detail, token) VALUES
  ('卡2', '缩小', 'ui/card2', '怪物缩小消失', '缩小消灭(0.5)'),
  ('卡3', '聚集', 'ui/card3', '怪物聚到中间', '怪物聚集(1,0,4)'),
  ('卡4', '友军', 'ui/card4', '友军和医疗兵帮忙', '创建友军(友军,2,10);创建友军(医疗兵,1,10)'),
  ('卡5', '支援', 'ui/card5', '飞机空中支援', '创建空中支援(飞机,10)'),
  ('卡6', '工程', 'ui/card6', '工程兵升级一座炮塔', '创建友军(工程兵,1,3)');
INSERT INTO TableItem (id, model, token, card, battery) VALUES
  ('卡牌2', 'model/item/card', '加卡牌()', '卡2', ''), ('卡牌3', 'model/item/card', '加卡牌()', '卡3', ''),
  ('卡牌4', 'model/item/card', '加卡牌()', '卡4', ''), ('卡牌5', 'model/item/card', '加卡牌()', '卡5', ''),
  ('卡牌6', 'model/item/card', '加卡牌()', '卡6', ''),
  ('宝箱', 'model/item/card', '掉落宝箱物品(shuffle(金币,幸运星),3)', '', '');
-- 友军和飞机打最近的怪, 医疗兵治疗, 工程兵升级炮塔; 敌方: 治疗怪下落并治疗同伴, 闪现怪, 宝箱怪
INSERT INTO TableMonster (id, model, hp, speed, harmSecond, ai) VALUES
  ('友军', 'model/monster', 10, 0, 2, '自由攻击(model/bullet,0.5)'),
  ('飞机', 'model/monster', 10, 0, 3, '自由攻击(model/bullet,0.3)'),
  ('医疗兵', 'model/monster', 10, 0, 0, '自由治疗(1,3)'),
  ('工程兵', 'model/monster', 10, 0, 0, '炮塔升级(1)'),
  ('治疗怪', 'model/monster', 10, 1, 1, 'AI下落移动(1);AI治疗(3,2,3)'),
  ('闪现怪', 'model/monster', 8, 2, 1, 'AI自由移动(3);AI闪现(顶,1)'),
  ('宝箱怪', 'model/monster', 5, 1, 0, 'AI自由移动(1,-4,4,8,3)');
-- 第二关: 死亡掉落卡牌(每关一张)和宝箱, 定时掉幸运星, 开场出现宝箱怪、治疗怪和闪现怪
UPDATE TableTask SET tokenDropDie = '掉落卡牌(shuffle(卡牌2,卡牌3,卡牌4,卡牌5,卡牌6),0.3);关卡死亡掉落(宝箱,0.1)',
  tokenDropTime = '关卡定时掉落(幸运星,4+rand(0,4));掉落宝箱怪(宝箱怪,顶);掉落宝箱怪(治疗怪,顶左);掉落宝箱怪(闪现怪,顶右)' WHERE id = 2;
-- 三角阵: 建好后每个点一个小怪(不受减速), 在上半场随机走动
UPDATE TablePhalanx SET aniToken = '阵型创建(小怪);阵型恒定速度(3);阵型随机目标(2,1)' WHERE id = '三角阵';
-- 新手关 0 (存档的第一局, 之后进入 1): 顺序指令一步步引导, 玩家不受伤; BOSS到对话那步才出场, 最后一步等它死
INSERT INTO TableTask (id, title, boss, music, addWaveNum, isWaveReport, isCheckMonsterDie, timeTotal, 血量系数, BOSS血量系数,
  tokenCreate, tokenOrder, tokenDropDie) VALUES
  (0, '新手引导', '大王', 'fight', 0, 0, 1, 0, 1, 0.3, '创建怪物(小怪,顶正中,3,20)',
  '战斗引导(消灭怪物);引导进入战斗;引导点击宝箱;战斗引导(点击炮座建造炮塔);引导炮塔;引导删除炮塔(卖掉炮塔可以收回齿轮);引导BOSS对话(我是大王!);引导BOSS',
  '关卡死亡掉落(宝箱)');
