-- The download plan (DownloadPlan, Scheduler) and the driver pick list (UC_DriverList; the car list is in protocols.sql).
-- A user's plan: his main group (type DtGroups 7, found through group_user) holds the car groups (DtCars 8) and
-- driver groups (DtDrivers 9) as its items; their items are car or driver ids. dtdp_user keeps the alert e-mails,
-- dtdp_group each group's flag (bit 0: prefer downloading in the home country) and periods in days.
CREATE TABLE IF NOT EXISTS etuser.groups (id serial PRIMARY KEY, type int NOT NULL, name text NOT NULL, id_user int NOT NULL);
CREATE TABLE IF NOT EXISTS etuser.group_item (id_group int NOT NULL, id_item int NOT NULL, PRIMARY KEY (id_group, id_item));
CREATE TABLE IF NOT EXISTS etuser.group_user (id_user int NOT NULL, type int NOT NULL, id_group int NOT NULL,
  PRIMARY KEY (id_user, type));
CREATE TABLE IF NOT EXISTS etuser.dtdp_user (id serial PRIMARY KEY, id_user int NOT NULL UNIQUE, emails text NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS etuser.dtdp_group (id serial PRIMARY KEY, id_group int NOT NULL UNIQUE, flag int NOT NULL,
  period_home int NOT NULL, period_foreign int NOT NULL);
-- What "due" is computed from: a car's downloaded data range (etuser.car_data_ddd, as the main view shows it) and the
-- country it is in now (the home country is the system's HOME_COUNTRY_CODE); a driver card's last download (its type 6
-- files) and the car whose tachograph holds the card.
ALTER TABLE etuser.car ADD COLUMN IF NOT EXISTS country text NOT NULL DEFAULT '';
ALTER TABLE etuser.driver ADD COLUMN IF NOT EXISTS id_car int;
-- A car's group (sk_…, "group" of the car lists): the first car group (type 2, GROUP_TYPE.Cars) holding it
CREATE OR REPLACE FUNCTION etuser.car_group(id_car int) RETURNS TABLE (id int, name text) LANGUAGE sql STABLE AS $$
  SELECT g.id, g.name FROM etuser.groups g JOIN etuser.group_item i ON i.id_group = g.id
  WHERE g.type = 2 AND i.id_item = car_group.id_car ORDER BY g.id LIMIT 1 $$;

-- One row per item of each group in the user's main group (id_item -1: a group without items); a user with a main
-- group or a plan but no groups gets one row with type -1.
CREATE OR REPLACE FUNCTION etuser.dtdp_get(id_user int, type int)
RETURNS TABLE (id_group_main int, id_dtdpu int, emails text, type int, id_group int, id_item int, name text,
  id_dtdpg int, flag int, period_home int, period_foreign int) LANGUAGE sql STABLE AS $$
  SELECT coalesce(m.id_group, -1), coalesce(u.id, -1), coalesce(u.emails, ''), coalesce(g.type, -1), coalesce(g.id, -1),
    coalesce(i.id_item, -1), coalesce(g.name, ''), coalesce(p.id, -1), coalesce(p.flag, 0), coalesce(p.period_home, 0),
    coalesce(p.period_foreign, 0)
  FROM (SELECT 1) one
  LEFT JOIN etuser.group_user m ON m.id_user = dtdp_get.id_user AND m.type = dtdp_get.type
  LEFT JOIN etuser.dtdp_user u ON u.id_user = dtdp_get.id_user
  LEFT JOIN etuser.group_item mi ON mi.id_group = m.id_group
  LEFT JOIN etuser.groups g ON g.id = mi.id_item
  LEFT JOIN etuser.group_item i ON i.id_group = g.id
  LEFT JOIN etuser.dtdp_group p ON p.id_group = g.id
  WHERE m.id_group IS NOT NULL OR u.id IS NOT NULL
  ORDER BY g.name, g.id, i.id_item $$;

CREATE OR REPLACE FUNCTION etuser.dtdp_saveuser(id int, id_user int, emails text) RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.dtdp_user (id_user, emails) VALUES (dtdp_saveuser.id_user, dtdp_saveuser.emails)
  ON CONFLICT (id_user) DO UPDATE SET emails = excluded.emails $$;
CREATE OR REPLACE FUNCTION etuser.dtdp_savegroup(id int, id_group int, flag int, period_home int, period_foreign int)
RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.dtdp_group (id_group, flag, period_home, period_foreign)
  VALUES (dtdp_savegroup.id_group, dtdp_savegroup.flag, dtdp_savegroup.period_home, dtdp_savegroup.period_foreign)
  ON CONFLICT (id_group) DO UPDATE SET flag = excluded.flag, period_home = excluded.period_home,
    period_foreign = excluded.period_foreign $$;
CREATE OR REPLACE FUNCTION etuser.dtdp_deletegroup(id_group int) RETURNS void LANGUAGE sql AS $$
  DELETE FROM etuser.dtdp_group p WHERE p.id_group = dtdp_deletegroup.id_group $$;

CREATE OR REPLACE FUNCTION etuser.group_add(type int, name text, id_user int) RETURNS int LANGUAGE sql AS $$
  INSERT INTO etuser.groups (type, name, id_user) VALUES (group_add.type, group_add.name, group_add.id_user) RETURNING id $$;
CREATE OR REPLACE FUNCTION etuser.group_remove(id_group int) RETURNS void LANGUAGE sql AS $$
  DELETE FROM etuser.groups g WHERE g.id = group_remove.id_group $$;
CREATE OR REPLACE FUNCTION etuser.group_usersave(id_user int, type int, id_group int) RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.group_user (id_user, type, id_group) VALUES (group_usersave.id_user, group_usersave.type, group_usersave.id_group)
  ON CONFLICT (id_user, type) DO UPDATE SET id_group = excluded.id_group $$;
CREATE OR REPLACE FUNCTION etuser.group_iteminsert(id_group int, id_item int) RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.group_item (id_group, id_item) VALUES (group_iteminsert.id_group, group_iteminsert.id_item)
  ON CONFLICT DO NOTHING $$;
-- Without id_item: all items of the group.
CREATE OR REPLACE FUNCTION etuser.group_itemdelete(id_group int, id_item int DEFAULT NULL) RETURNS void LANGUAGE sql AS $$
  DELETE FROM etuser.group_item i WHERE i.id_group = group_itemdelete.id_group
    AND (group_itemdelete.id_item IS NULL OR i.id_item = group_itemdelete.id_item) $$;

-- Due: a group's member whose last download (a car's data up to date_to, a driver card's stamp) is period_foreign
-- days old, or period_home days old while it is in the home country and the group prefers downloading there (flag
-- bit 0). alarm_days: days past period_foreign. One row per car or card, the most overdue of its groups. Items
-- never downloaded have no date and are left to a download by hand. The columns are those of UC_ATR's CCar, plus
-- emails and alarm_days for the Scheduler, plus card and stamp (drivers) for DownloadPlan.
SET check_function_bodies = off; -- db/tachograph.sql loads later
CREATE OR REPLACE FUNCTION etuser.dtdp_due(id_user int, type int)
RETURNS TABLE (id int, id_car int, spz text, date_from timestamp, date_to timestamp, card1 text, card2 text,
  emails text, alarm_days int, card text, stamp timestamp) LANGUAGE sql STABLE AS $$
  SELECT y.id, y.id_car, y.spz, y.date_from, y.date_to, y.card1, y.card2, y.emails, y.age - y.period_foreign, y.card, y.stamp FROM (
    SELECT DISTINCT ON (x.id_car, x.card) x.* FROM (
      SELECT CASE WHEN a.date_to IS NULL THEN -1 ELSE c.id END AS id, c.id AS id_car, c.spz, a.date_from,
        a.date_to, coalesce(d.card, '') AS card1, '' AS card2, coalesce(u.emails, '') AS emails,
        current_date - coalesce(k.ddd_stamp, a.date_to)::date AS age, p.flag, p.period_home, p.period_foreign,
        coalesce(d.card, '') AS card, k.ddd_stamp AS stamp,
        c.country = coalesce((SELECT s.value_text FROM etuser.system s WHERE s.name = 'HOME_COUNTRY_CODE'), '') AS home
      FROM etuser.group_user m
      JOIN etuser.group_item mi ON mi.id_group = m.id_group
      JOIN etuser.groups g ON g.id = mi.id_item AND g.type = dtdp_due.type
      JOIN etuser.dtdp_group p ON p.id_group = g.id
      JOIN etuser.group_item i ON i.id_group = g.id
      LEFT JOIN etuser.driver d ON g.type = 9 AND d.id = i.id_item
      JOIN etuser.car c ON c.id = CASE WHEN g.type = 9 THEN d.id_car ELSE i.id_item END
      CROSS JOIN LATERAL etuser.cardataddd_getactual(m.id_user, c.id) a
      LEFT JOIN LATERAL (SELECT max(x.stamp) AS ddd_stamp FROM etuser.car_data_ddd x WHERE x.type = 6 AND x.id_driver = d.id) k ON true
      LEFT JOIN etuser.dtdp_user u ON u.id_user = m.id_user
      WHERE m.id_user = dtdp_due.id_user AND m.type = 7 AND (g.type = 8 AND a.date_to IS NOT NULL
        OR g.type = 9 AND d.card <> '' AND k.ddd_stamp IS NOT NULL)) x
    WHERE x.age >= x.period_foreign OR x.flag & 1 = 1 AND x.home AND x.age >= x.period_home
    ORDER BY x.id_car, x.card, x.age - x.period_foreign DESC) y
  ORDER BY y.spz, y.card $$;
CREATE OR REPLACE FUNCTION etuser.dtdp_gettodownloadcar(id_user int)
RETURNS TABLE (id int, id_car int, spz text, date_from timestamp, date_to timestamp, card1 text, card2 text,
  emails text, alarm_days int, card text, stamp timestamp) LANGUAGE sql STABLE AS $$
  SELECT * FROM etuser.dtdp_due(dtdp_gettodownloadcar.id_user, 8) $$;
CREATE OR REPLACE FUNCTION etuser.dtdp_gettodownloaddriver(id_user int)
RETURNS TABLE (id int, id_car int, spz text, date_from timestamp, date_to timestamp, card1 text, card2 text,
  emails text, alarm_days int, card text, stamp timestamp) LANGUAGE sql STABLE AS $$
  SELECT * FROM etuser.dtdp_due(dtdp_gettodownloaddriver.id_user, 9) $$;
RESET check_function_bodies;

-- The driver pick list (CommonObjects.Drivers, DriverInfo); what no table holds comes as "none".
CREATE OR REPLACE FUNCTION etuser.driver_get(id_user int DEFAULT NULL, flag int DEFAULT 0, id int DEFAULT NULL)
RETURNS TABLE (id int, id_group int, name text, surname text, cid text, dallas bigint, card text, card_expiration timestamp,
  home_country text, phone text, "group" text, expense_coeff float8, id_settings_group2 int, settings_group_name2 text)
LANGUAGE sql STABLE AS $$
  SELECT d.id, 0, d.firstname, d.surname, d.id::text, 0::bigint, d.card, NULL::timestamp, '', '', '', 0::float8, -1, ''
  FROM etuser.driver d WHERE driver_get.id IS NULL OR d.id = driver_get.id ORDER BY d.surname, d.firstname $$;
