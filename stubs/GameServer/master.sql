-- Stand-in for the game server's data: server-only tables, the master data a first run needs (title -> battle -> back)
-- and two resident players whose team leaders serve as helpers. Small and plain; all values invented, no art.
-- Run at every start after girls.db.sql: master rows are replaced, settings and resident players are kept.

-- server-only tables
CREATE TABLE IF NOT EXISTS server_settings (name TEXT PRIMARY KEY, value TEXT);
CREATE TABLE IF NOT EXISTS m_ng_words (word TEXT PRIMARY KEY);
CREATE TABLE IF NOT EXISTS m_gacha_items (id INTEGER PRIMARY KEY, gacha_type INTEGER NOT NULL DEFAULT 0, m_guns_id INTEGER NOT NULL DEFAULT 0, m_costumes_id INTEGER NOT NULL DEFAULT 0, rarity INTEGER NOT NULL DEFAULT 0, rate INTEGER NOT NULL DEFAULT 0);
CREATE TABLE IF NOT EXISTS t_user_mobile_changes (id INTEGER PRIMARY KEY, user_id INTEGER NOT NULL DEFAULT 0, uuid TEXT, temporary_id INTEGER NOT NULL DEFAULT 0, mobile_change_code TEXT, expiration_date TEXT, created TEXT);
CREATE TABLE IF NOT EXISTS m_asset_files (folder TEXT NOT NULL, name TEXT NOT NULL, kind TEXT NOT NULL, PRIMARY KEY (folder, name));
CREATE TABLE IF NOT EXISTS t_event_stage_limited_rewards (id INTEGER PRIMARY KEY, t_event_stages_id INTEGER NOT NULL DEFAULT 0, reward_type INTEGER NOT NULL DEFAULT 0, reward_id INTEGER NOT NULL DEFAULT 0);

-- maintenance '1' answers every call with 998; an app_version below min_app_version gets 999
INSERT OR IGNORE INTO server_settings (name, value) VALUES ('maintenance', '0'), ('min_app_version', '1.0.0');
INSERT OR IGNORE INTO m_ng_words (word) VALUES ('運営'), ('admin'), ('死ね');

-- gacha_type 1 normal gun, 2 rare gun, 3 costume; rate = weight
INSERT OR REPLACE INTO m_gacha_items (id, gacha_type, m_guns_id, m_costumes_id, rarity, rate) VALUES
 (1, 1, 1, 0, 1, 10), (2, 1, 2, 0, 1, 10), (3, 1, 3, 0, 1, 10), (4, 1, 4, 0, 1, 10), (5, 1, 5, 0, 1, 10), (6, 1, 6, 0, 1, 10),
 (7, 1, 7, 0, 2, 3), (8, 1, 8, 0, 2, 3), (9, 1, 9, 0, 2, 3),
 (10, 2, 7, 0, 2, 8), (11, 2, 8, 0, 2, 8), (12, 2, 9, 0, 2, 8), (13, 2, 10, 0, 3, 2), (14, 2, 11, 0, 3, 2), (15, 2, 12, 0, 3, 2),
 (16, 3, 0, 7, 2, 8), (17, 3, 0, 8, 2, 8), (18, 3, 0, 9, 2, 8), (19, 3, 0, 10, 3, 2), (20, 3, 0, 11, 3, 2), (21, 3, 0, 12, 3, 2);

-- girls, their guns and costumes
INSERT OR REPLACE INTO m_gun_types (id, name) VALUES (1, 'ハンドガン'), (2, 'ライフル'), (3, 'ショットガン'), (4, 'マシンガン'), (5, 'スナイパー'), (6, 'ランチャー');
INSERT OR REPLACE INTO m_characters (id, name, m_gun_types_id, attack_min, m_costumes_id_default, m_guns_id_default) VALUES
 (1, 'エミカ', 1, 50, 1, 1), (2, 'セリナ', 2, 52, 2, 2), (3, 'ユリ', 3, 48, 3, 3), (4, 'サクラ', 4, 50, 4, 4), (5, 'ミズキ', 5, 55, 5, 5), (6, 'レン', 6, 53, 6, 6);
INSERT OR REPLACE INTO m_guns (id, name, m_gun_types_id, rarity, price_sell, graphic_resource_url, attack_min, bullet_min, dartle_speed_min, reload_speed_min, dartle_speed_growth_type) VALUES
 (1, 'スタンダードピストル', 1, 1, 100, '001_guns', 10, 12, 250, 50, 1), (2, 'スタンダードライフル', 2, 1, 100, '002_guns', 12, 20, 200, 60, 1),
 (3, 'スタンダードショットガン', 3, 1, 100, '003_guns', 15, 6, 150, 70, 1), (4, 'スタンダードマシンガン', 4, 1, 100, '004_guns', 8, 40, 350, 80, 1),
 (5, 'スタンダードスナイパー', 5, 1, 100, '005_guns', 20, 5, 100, 90, 1), (6, 'スタンダードランチャー', 6, 1, 100, '006_guns', 25, 3, 75, 100, 1),
 (7, 'カスタムピストル', 1, 2, 300, '007_guns', 14, 14, 275, 50, 2), (8, 'カスタムライフル', 2, 2, 300, '008_guns', 16, 24, 225, 60, 2),
 (9, 'カスタムショットガン', 3, 2, 300, '009_guns', 19, 8, 175, 70, 2), (10, 'ゴールドピストル', 1, 3, 800, '010_guns', 20, 16, 300, 45, 3),
 (11, 'ゴールドライフル', 2, 3, 800, '011_guns', 22, 28, 250, 55, 3), (12, 'ゴールドマシンガン', 4, 3, 800, '012_guns', 14, 50, 400, 70, 3);
WITH RECURSIVE lv(n) AS (SELECT 1 UNION ALL SELECT n + 1 FROM lv WHERE n < 75)
INSERT OR REPLACE INTO m_gun_levels (id, m_guns_id, level, attack, bullet, dartle_speed, reload_speed, max_exp)
 SELECT g.id * 100 + n, g.id, n, g.attack_min + (n - 1) * 2, g.bullet_min + (n - 1) / 10, g.dartle_speed_min, g.reload_speed_min, n * 100 FROM m_guns g, lv;
WITH RECURSIVE lv(n) AS (SELECT 1 UNION ALL SELECT n + 1 FROM lv WHERE n < 99)
INSERT OR REPLACE INTO m_character_levels (id, m_characters_id, level, max_exp, attack_plus)
 SELECT c.id * 1000 + n, c.id, n, n * 50, (n - 1) * 3 FROM m_characters c, lv;
WITH RECURSIVE lv(n) AS (SELECT 1 UNION ALL SELECT n + 1 FROM lv WHERE n < 30)
INSERT OR REPLACE INTO m_love_levels (id, character_id, level, max_exp) SELECT c.id * 100 + n, c.id, n, n * 20 FROM m_characters c, lv;
INSERT OR REPLACE INTO m_skill_effects (id, name, description) VALUES
 (1, 'アタックアップ', 'チームの攻撃力が少し上がる'), (2, 'リロードアップ', 'リロードが少し速くなる'), (3, 'コインアップ', '獲得コインが少し増える');
INSERT OR REPLACE INTO m_skills (id, m_skill_effects_id, value_01, value_02) VALUES (1, 1, 10, 0), (2, 2, 10, 0), (3, 3, 10, 0);
-- a costume's name is its theme (m_costume_themes): the costume list shows each girl's costume of every theme
INSERT OR REPLACE INTO m_costumes (id, name, m_characters_id, m_skills_id, rarity, color, graphic_resource_url, x, y, w, h) VALUES
 (1, '制服', 1, 1, 1, 1, '001_costumes', 0, 0, 256, 256), (2, '制服', 2, 2, 1, 2, '002_costumes', 0, 0, 256, 256),
 (3, '制服', 3, 3, 1, 3, '003_costumes', 0, 0, 256, 256), (4, '制服', 4, 1, 1, 1, '004_costumes', 0, 0, 256, 256),
 (5, '制服', 5, 2, 1, 2, '005_costumes', 0, 0, 256, 256), (6, '制服', 6, 3, 1, 3, '006_costumes', 0, 0, 256, 256),
 (7, '水着', 1, 2, 2, 2, '007_costumes', 0, 0, 256, 256), (8, '水着', 2, 3, 2, 3, '008_costumes', 0, 0, 256, 256),
 (9, '水着', 3, 1, 2, 1, '009_costumes', 0, 0, 256, 256), (10, 'ドレス', 1, 3, 3, 3, '010_costumes', 0, 0, 256, 256),
 (11, 'ドレス', 4, 1, 3, 1, '011_costumes', 0, 0, 256, 256), (12, 'ドレス', 6, 2, 3, 2, '012_costumes', 0, 0, 256, 256),
 (13, '水着', 4, 2, 2, 2, '013_costumes', 0, 0, 256, 256), (14, '水着', 5, 3, 2, 3, '014_costumes', 0, 0, 256, 256),
 (15, '水着', 6, 1, 2, 1, '015_costumes', 0, 0, 256, 256), (16, 'ドレス', 2, 1, 3, 1, '016_costumes', 0, 0, 256, 256),
 (17, 'ドレス', 3, 2, 3, 2, '017_costumes', 0, 0, 256, 256), (18, 'ドレス', 5, 3, 3, 3, '018_costumes', 0, 0, 256, 256);
WITH RECURSIVE lv(n) AS (SELECT 1 UNION ALL SELECT n + 1 FROM lv WHERE n < 5)
INSERT OR REPLACE INTO m_costume_levels (id, m_costume_id, level, type, attack, bullet, dartle_speed, reload_speed)
 SELECT c.id * 10 + n, c.id, n, 1, n * 5 * c.rarity, 0, 0, 0 FROM m_costumes c, lv;
INSERT OR REPLACE INTO m_costume_themes (id, name) VALUES (1, '制服'), (2, '水着'), (3, 'ドレス');

-- player ranks and items
INSERT OR REPLACE INTO m_rank_params (id, exp, stamina, friend_box_max_plus, gun_box_max_plus) VALUES
 (1, 100, 20, 20, 50), (2, 250, 21, 20, 50), (3, 450, 22, 20, 50), (4, 700, 23, 20, 50), (5, 1000, 24, 20, 50),
 (6, 1400, 25, 20, 50), (7, 1900, 26, 20, 50), (8, 2500, 27, 20, 50), (9, 3200, 28, 20, 50), (10, 4000, 30, 20, 50);
INSERT OR REPLACE INTO m_items (id, name, type, effect, description) VALUES
 (1, 'コンティニューチケット', 1, 1, 'バトルをその場から再開できる'), (2, '経験値の本(小)', 2, 100, 'キャラクターの経験値が100増える'),
 (3, '経験値の本(中)', 2, 500, 'キャラクターの経験値が500増える'), (4, '経験値の本(大)', 2, 2000, 'キャラクターの経験値が2000増える'),
 (5, '親愛のリボン(小)', 3, 50, '親愛度が50増える'), (6, '親愛のリボン(中)', 3, 200, '親愛度が200増える'),
 (7, '親愛のリボン(大)', 3, 800, '親愛度が800増える'), (8, 'スタミナドリンク', 4, 10, 'スタミナが10回復する'),
 (9, 'スタミナドリンクDX', 4, 100, 'スタミナが全回復する');

-- chapter 1 of three missions, two stages each, two waves per stage; chapters 2 to 6 (girl n's area, met in its first
-- stage n-1-1) of three missions of one stage each (a chapter is cleared with its third mission's last stage)
INSERT OR REPLACE INTO m_chapter (id, name) VALUES (1, 'はじまりの街'), (2, '港の倉庫'), (3, '森の神社'), (4, '桜並木'), (5, '湖の研究所'), (6, '古城');
INSERT OR REPLACE INTO m_missions (id, m_chapter_id, name) VALUES (1, 1, '駅前の異変'), (2, 1, '商店街の影'), (3, 1, '時計塔の主');
WITH c(n) AS (VALUES (2), (3), (4), (5), (6)), m(k) AS (VALUES (1), (2), (3))
INSERT OR REPLACE INTO m_missions (id, m_chapter_id, name) SELECT n * 3 + k + 4, n, (SELECT name FROM m_chapter WHERE id = n) || ' その' || k FROM c, m;
INSERT OR REPLACE INTO m_stages (id, m_missions_id, stage_code, main_color, cost_stamina, exp, coin, wave, m_stage_background, story_has_before, story_has_after) VALUES
 (1, 1, '1-1-1', 1, 5, 30, 50, 2, 1, 0, 0), (2, 1, '1-1-2', 2, 5, 35, 60, 2, 1, 0, 0),
 (3, 2, '1-2-1', 3, 6, 40, 70, 2, 1, 0, 0), (4, 2, '1-2-2', 1, 6, 45, 80, 2, 1, 0, 0),
 (5, 3, '1-3-1', 2, 7, 50, 90, 2, 1, 0, 0), (6, 3, '1-3-2', 3, 7, 60, 120, 2, 1, 0, 0);
WITH c(n) AS (VALUES (2), (3), (4), (5), (6)), m(k) AS (VALUES (1), (2), (3))
INSERT OR REPLACE INTO m_stages (id, m_missions_id, stage_code, main_color, cost_stamina, exp, coin, wave, m_stage_background, story_has_before, story_has_after)
 SELECT n * 3 + k + 4, n * 3 + k + 4, n || '-' || k || '-1', k, 5, 30, 50, 2, 1, 0, 0 FROM c, m;
INSERT OR REPLACE INTO m_stage_background (id, name) VALUES (1, 1);
INSERT OR REPLACE INTO m_monsters (id, name, description, type, color, resource_url) VALUES
 (1, 'スライム', 'ぷよぷよ進んでくる', 1, 1, '001_monsters'), (2, 'コウモリ', '素早く飛んでくる', 2, 2, '002_monsters'), (3, 'ゴーレム', '硬くて大きい', 1, 3, '003_monsters'),
 (4, 'ゴーレム(黄)', '硬くて大きい', 1, 4, '004_monsters'), (5, 'ゴーレム(紫)', '硬くて大きい', 1, 5, '005_monsters');
WITH RECURSIVE lv(n) AS (SELECT 1 UNION ALL SELECT n + 1 FROM lv WHERE n < 25)
INSERT OR REPLACE INTO m_monster_levels (id, m_monsters_id, level, hp, speed) SELECT m.id * 100 + n, m.id, n, 100 * n * m.id, 60 + 10 * m.type FROM m_monsters m, lv;
WITH w(n, monster, wave, x, y, boss, coin, fever) AS (VALUES (1, 1, 1, 0, 0, 0, 1, 0), (2, 1, 1, 1, 1, 0, 0, 0), (3, 2, 1, 2, 2, 0, 0, 1),
 (4, 2, 2, 0, 0, 0, 1, 0), (5, 1, 2, 1, 2, 0, 0, 0), (6, 3, 2, 2, 1, 1, 1, 0))
INSERT OR REPLACE INTO m_stage_monsters (id, m_stages_id, m_monsters_id, level, wave, position_x, position_y, is_boss, has_coin, has_skill, has_fever, m_treasure_boxes_id)
 SELECT s.id * 10 + w.n, s.id, w.monster, s.id, w.wave, w.x, w.y, w.boss, w.coin, 0, w.fever, 0 FROM m_stages s, w;
-- the tutorial's first battle (GameCtrl.tutorialMission): a mission outside the chapters, one stage of three waves,
-- the last a boss wave long enough for the fever lesson
INSERT OR REPLACE INTO m_missions (id, m_chapter_id, name) VALUES (10, 0, 'チュートリアル');
INSERT OR REPLACE INTO m_stages (id, m_missions_id, stage_code, main_color, cost_stamina, exp, coin, wave, m_stage_background, story_has_before, story_has_after) VALUES
 (10, 10, '0-0-1', 1, 0, 0, 0, 3, 1, 0, 0);
INSERT OR REPLACE INTO m_stage_monsters (id, m_stages_id, m_monsters_id, level, wave, position_x, position_y, is_boss, has_coin, has_skill, has_fever, m_treasure_boxes_id) VALUES
 (101, 10, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0), (102, 10, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0), (103, 10, 2, 1, 1, 2, 2, 0, 0, 0, 0, 0),
 (104, 10, 2, 1, 2, 0, 0, 0, 0, 0, 0, 0), (105, 10, 1, 1, 2, 1, 2, 0, 0, 0, 0, 0), (106, 10, 1, 1, 2, 2, 1, 0, 0, 0, 0, 0),
 (107, 10, 3, 5, 3, 0, 1, 1, 0, 0, 0, 0);
INSERT OR REPLACE INTO m_treasure_boxes (id, item_type, item_id, rarity, rate) VALUES (1, 2, 2, 1, 10);
-- one event stage open all year (the map's event icon), one wave, a gun as its first-clear reward
INSERT OR REPLACE INTO t_event_stages (id, name, stage_code, main_color, cost_stamina, exp, coin, wave, start_time, end_time, is_weekly, week_day, delete_flg) VALUES
 (1, '魔獣の夜', 'E-1', 2, 5, 40, 80, 1, '2024-01-01 00:00:00', '2099-12-31 23:59:59', 0, 0, 0);
INSERT OR REPLACE INTO t_event_stage_monsters (id, t_event_stages_id, m_monsters_id, level, wave, position_x, position_y, is_boss, has_coin, has_skill, has_fever, m_treasure_boxes_id, delete_flg) VALUES
 (1, 1, 2, 2, 1, 0, 2, 0, 1, 0, 0, 0, 0), (2, 1, 1, 2, 1, 1, 1, 0, 0, 0, 0, 0, 0), (3, 1, 1, 2, 1, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT OR REPLACE INTO t_event_stage_limited_rewards (id, t_event_stages_id, reward_type, reward_id) VALUES (1, 1, 1, 7);

-- login bonuses (bonus_type 1 gun, 2 item, 4 coin, 5 stone), stone prices (os 2 = Android), legal texts, news
INSERT OR REPLACE INTO m_login_bonuse_items (id, item_id, value, bonus_type) VALUES (1, 0, 1, 5), (2, 0, 1000, 4), (3, 2, 1, 2), (4, 8, 1, 2);
WITH RECURSIVE d(n) AS (SELECT 0 UNION ALL SELECT n + 1 FROM d WHERE n < 27)
INSERT OR REPLACE INTO m_weekly_bonuses (id, week_num, day_num, item_id) SELECT n + 1, n / 7 + 1, n % 7 + 1, CASE n % 7 WHEN 6 THEN 1 WHEN 3 THEN 3 ELSE 2 END FROM d;
INSERT OR REPLACE INTO m_total_bonuses (id, total_day, item_id) VALUES (1, 1, 1), (2, 5, 4), (3, 10, 1);
INSERT OR REPLACE INTO m_stone_prices (id, os, price, value) VALUES (1, 2, 100, 5), (2, 2, 500, 25), (3, 2, 900, 50), (4, 2, 2100, 125), (5, 2, 4100, 250), (6, 2, 5400, 360);
INSERT OR REPLACE INTO m_law_descriptions (id, type, title, description) VALUES
 (1, 1, 'ガチャについて', 'ガチャでは銃または衣装が1つ手に入ります。'), (2, 2, '利用規約', 'このゲームを遊ぶにはこの規約に同意してください。'),
 (3, 3, 'キャッシュについて', 'ゲームデータは端末に保存されます。'), (4, 4, 'プライバシーについて', '個人を特定する情報は集めません。'),
 (5, 5, '著作権', 'このゲームの画像と文章の権利は制作者にあります。');
INSERT OR REPLACE INTO t_news (id, title, content, link, is_shown, is_banner_shown, banner_path, created) VALUES
 (1, 'サービス開始', 'ご利用ありがとうございます。', NULL, 1, 0, NULL, '2024-01-01 00:00:00'),
 (2, '衣装ガチャ開催中', '新しい衣装が登場！<br>ガチャ画面からどうぞ。', 'gacha', 1, 1, 'gacha_01.png', '2024-01-02 00:00:00');

-- the asset host's files (folder <Type>/<id>), each a placeholder bundle of a blank Sprite or GameObject (the kind the
-- client's loaders cast the main asset to, "+Script" for a script the client reads on a prefab); names as the client builds them
WITH v(suffix, kind) AS (VALUES ('', 'Sprite'), ('_sd', 'GameObject'), ('_cutin', 'Sprite'), ('_icon', 'Sprite'), ('_sd_icon', 'Sprite'))
INSERT OR REPLACE INTO m_asset_files (folder, name, kind) SELECT 'Costumes/' || c.id, c.graphic_resource_url || v.suffix, v.kind FROM m_costumes c, v;
INSERT OR REPLACE INTO m_asset_files (folder, name, kind) SELECT 'Guns/' || id, graphic_resource_url, 'Sprite' FROM m_guns;
INSERT OR REPLACE INTO m_asset_files (folder, name, kind) SELECT 'Monsters/' || id, resource_url, 'GameObject' FROM m_monsters;
INSERT OR REPLACE INTO m_asset_files (folder, name, kind) SELECT 'StageBackground/' || id, printf('%03d_stage_background', name), 'Sprite' FROM m_stage_background;
INSERT OR REPLACE INTO m_asset_files (folder, name, kind) SELECT 'ChapterBackground/' || id, printf('%03d_chapter_background', id), 'Sprite' FROM m_chapter;
INSERT OR REPLACE INTO m_asset_files (folder, name, kind) VALUES
 ('ScenarioCharacters/1', '00_emika', 'Sprite'), ('ScenarioCharacters/1', '01_emika', 'Sprite'), ('ScenarioCharacters/2', '00_serina', 'Sprite'),
 ('ScenarioCharacters/2', '01_serina', 'Sprite'), ('ScenarioCharacters/3', '00_yuri', 'Sprite'), ('ScenarioCharacters/3', '01_yuri', 'Sprite'),
 ('ScenarioCharacters/4', '00_sakura', 'Sprite'), ('ScenarioCharacters/4', '01_sakura', 'Sprite'), ('ScenarioCharacters/5', '00_mizuki', 'Sprite'),
 ('ScenarioCharacters/5', '01_mizuki', 'Sprite'), ('ScenarioCharacters/6', '00_ren', 'Sprite'), ('ScenarioCharacters/6', '01_ren', 'Sprite'),
 ('ScenarioCharacters/7', '00_hinanoRori', 'Sprite'), ('ScenarioCharacters/7', '01_hinanoRori', 'Sprite'), ('ScenarioCharacters/8', '00_hinano', 'Sprite'),
 ('ScenarioCharacters/8', '01_hinano', 'Sprite'), ('ScenarioCharacters/9', 'normal_C_scenario', 'Sprite'), ('ScenarioCharacters/10', 'strong_D_scenario', 'Sprite'),
 ('Animations/1', 'anim_01', 'GameObject'), ('Animations/2', 'GachaAnimationScript', 'GameObject+GachaAnimationScriptCtrl');

-- resident players (no uuid until a device change takes one over), put in once and then kept; their team leaders are
-- the helpers of get-support-leader; each team has its helper's slot (position 6), as battle/new-character makes it;
-- the girls not met yet stand locked, as a first start sends them
INSERT OR IGNORE INTO t_users (id, uuid, name, magic_stone, paid_magic_stone, serial_number, main_team_id, created, modified) VALUES
 (1, NULL, 'ハルカ', 0, 0, 100000001, 1, '2024-01-01 00:00:00', '2024-01-01 00:00:00'),
 (2, NULL, 'ナツメ', 0, 0, 100000002, 2, '2024-01-01 00:00:00', '2024-01-01 00:00:00');
INSERT OR IGNORE INTO t_user_params (id, m_rank_params_id, life, stamina, coin, exp, friend_point, helper_count, friend_box_max, gun_box_max, user_id, comment) VALUES
 (1, 5, 3, 24, 1000, 1000, 0, 0, 20, 50, 1, 'よろしく'), (2, 8, 3, 27, 3000, 2500, 0, 0, 20, 50, 2, 'がんばろう');
INSERT OR IGNORE INTO t_guns (id, m_guns_id, limit_break_count, exp, level, level_max, disabled, user_id) VALUES (1, 1, 0, 0, 10, 20, 0, 1), (2, 8, 0, 0, 15, 30, 0, 2);
INSERT OR IGNORE INTO t_costumes (id, m_costumes_id, level, user_id) VALUES (1, 1, 1, 1), (2, 8, 2, 2);
INSERT OR IGNORE INTO t_characters (id, m_chara_id, t_guns_id, level, exp, attack, love_level, love_exp, unlocked, user_id, friend_leader_flg) VALUES
 (1, 1, 1, 10, 0, 77, 1, 0, 1, 1, 1), (2, 2, 2, 20, 0, 109, 2, 0, 1, 2, 1),
 (11, 2, 0, 1, 0, 50, 1, 0, 0, 1, 0), (12, 3, 0, 1, 0, 50, 1, 0, 0, 1, 0), (13, 4, 0, 1, 0, 50, 1, 0, 0, 1, 0), (14, 5, 0, 1, 0, 50, 1, 0, 0, 1, 0),
 (15, 6, 0, 1, 0, 50, 1, 0, 0, 1, 0), (21, 1, 0, 1, 0, 50, 1, 0, 0, 2, 0), (22, 3, 0, 1, 0, 50, 1, 0, 0, 2, 0), (23, 4, 0, 1, 0, 50, 1, 0, 0, 2, 0),
 (24, 5, 0, 1, 0, 50, 1, 0, 0, 2, 0), (25, 6, 0, 1, 0, 50, 1, 0, 0, 2, 0);
INSERT OR IGNORE INTO t_teams (id, name, user_id) VALUES (1, 'チーム1', 1), (2, 'チーム1', 2);
INSERT OR IGNORE INTO t_team_members (id, t_characters_id, t_teams_id, t_costumes_id, position, is_leader, is_helper, user_id) VALUES
 (1, 1, 1, 1, 0, 1, 0, 1), (2, 2, 2, 2, 0, 1, 0, 2), (3, 0, 1, 0, 6, 0, 1, 1), (4, 0, 2, 0, 6, 0, 1, 2);
INSERT OR IGNORE INTO t_items (id, m_items_id, volume, user_id) VALUES (1, 1, 1, 1), (2, 1, 1, 2);

-- stories (t_stories: the scenario script a line a row, read by StoryCtrl; t_scenario_lists: what plays when, and the
-- memories list): the prologue in two parts (1 before the first battle, 2 after it) and a story before stage 1-2-1;
-- its background and the local push notices (m_push_admin.time in seconds after the app is left)
WITH l(n, story, cmd) AS (VALUES
 (1, '1', '#背景:bg=prologue/bg_7'), (2, '1', '#BGM:bgm_1'), (3, '1', '#キャラ登場:chara=01_hinano,type=body,pos=0|0|0,scale=1|1|1'),
 (4, '1', '@ヒナノ:01_hinano'), (5, '1', '○○、起きて！|BR|街に魔獣が来てるよ！'), (6, '1', '#効果音:type=通常,num=3'),
 (7, '1', '#分岐:戦う=;fight,逃げる=;run'), (8, '1', '@ヒナノ:01_hinano'), (9, '1', 'どうする？'), (10, '1', ';fight'),
 (11, '1', '@ヒナノ:01_hinano'), (12, '1', 'そうこなくっちゃ！'), (13, '1', '#ジャンプ:to=;end'), (14, '1', ';run'),
 (15, '1', '@ナレーター:no_one'), (16, '1', '逃げ道はなかった。'), (17, '1', ';end'), (18, '1', '#キャラ退場:chara=01_hinano'),
 (19, '1', '#キャラ登場:chara=01_monster,type=body,pos=1|0|0,scale=1|1|1'), (20, '1', '@ナレーター:no_one'), (21, '1', '魔獣が現れた！'),
 (1, '2', '#背景:bg=prologue/bg_7'), (2, '2', '#キャラ登場:chara=01_hinanoRori,type=body,pos=1|0|0,scale=1|1|1'),
 (3, '2', '@ヒナ:01_hinanoRori'), (4, '2', 'おつかれさま。|BR|まずは名前を教えてくれる？'), (5, '2', '#キャラ退場:chara=01_hinanoRori'),
 (6, '2', '#キャラ登場:chara=02_monster,type=body,pos=1|0|0,scale=1|1|1'), (7, '2', '@ナレーター:no_one'), (8, '2', '大きな魔獣の影が見える。'),
 (1, '3', '#背景:bg=town/bg_1'), (2, '3', '@ナレーター:no_one'), (3, '3', '商店街に影が伸びる。'))
INSERT OR REPLACE INTO t_stories (id, story_id, order_num, command) SELECT CAST(story AS INTEGER) * 100 + n, story, n, cmd FROM l;
INSERT OR REPLACE INTO t_scenario_lists (id, scenario_id, name, stage_code, is_before) VALUES
 (1, '1', 'プロローグ前編', NULL, 1), (2, '2', 'プロローグ後編', NULL, 1), (3, '3', '商店街の影', '1-2-1', 1);
INSERT OR REPLACE INTO m_asset_files (folder, name, kind) VALUES ('ChapterBackground/1', 'bg_1', 'Sprite'), ('ChapterBackground/7', 'bg_7', 'Sprite');
INSERT OR REPLACE INTO m_push_admin (id, title, message, time, modified) VALUES
 (1, 'ガンガンガールズ', 'スタミナが回復したよ！', 86400, '2024-01-01 00:00:00'), (2, 'ガンガンガールズ', '魔獣が街に現れた！', 259200, '2024-01-01 00:00:00');
