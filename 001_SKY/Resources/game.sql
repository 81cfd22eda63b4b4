-- 游戏数据: 建库时整段执行
-- 特效表: text 是 "键=值" 行, 以 '&' 连接 (见 TableEffect)
CREATE TABLE TableEffect (id INTEGER PRIMARY KEY, name TEXT, text TEXT);
INSERT INTO TableEffect VALUES (1, '炮台出现', 'prefab=effect/battery_create&time=0.5');
INSERT INTO TableEffect VALUES (2, '炮台出现完毕', 'prefab=effect/battery_done&time=0.5');
INSERT INTO TableEffect VALUES (3, '状态跟随', 'prefab=effect/state_follow&time=1&param=跟随');
INSERT INTO TableEffect VALUES (1000, '子弹击中', 'prefab=effect/hit&time=0.5');
