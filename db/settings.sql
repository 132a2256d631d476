-- Settings kept in the database: the data bridges' per-car periods (ACTS, Bosch, Sycada, GHTrack, s3c) and ACTS
-- events, Lorlalor requests, car group colours, a unit's SMS number, equipment settings groups, a user's client
-- settings and colour schemes, car state colours, system values, the forwarding log, the licence, and the units,
-- SIMs and signals lists.

-- Bridges: a car's data go to a bridge between date_from and date_to (UTC; NULL: open). active: 1 within the period.
CREATE TABLE IF NOT EXISTS etuser.bridge_settings (id serial PRIMARY KEY, bridge text NOT NULL, id_car int NOT NULL,
  date_from timestamp, date_to timestamp, reference_no text NOT NULL DEFAULT '', trailer_spz text NOT NULL DEFAULT '');
-- id NULL: all of the bridge's rows; only_active 1: only those active now
CREATE OR REPLACE FUNCTION etuser.bridge_settings_get(bridge text, id int, only_active int)
RETURNS TABLE (id int, id_car int, car_name text, car_spz text, id_mj int, date_from timestamp, date_to timestamp,
  active int, reference_no text, trailer_spz text) LANGUAGE sql STABLE AS $$
  SELECT * FROM (SELECT b.id, b.id_car, coalesce(c.nazev, '') AS car_name, coalesce(c.spz, '') AS car_spz,
      coalesce(c.id_mj, -1) AS id_mj, b.date_from, b.date_to,
      CASE WHEN coalesce(b.date_from <= now() AT TIME ZONE 'UTC', true) AND coalesce(b.date_to >= now() AT TIME ZONE 'UTC', true)
        THEN 1 ELSE 0 END AS active, b.reference_no, b.trailer_spz
    FROM etuser.bridge_settings b LEFT JOIN etuser.car c ON c.id = b.id_car
    WHERE b.bridge = bridge_settings_get.bridge AND (bridge_settings_get.id IS NULL OR b.id = bridge_settings_get.id)) s
  WHERE bridge_settings_get.only_active = 0 OR s.active = 1 ORDER BY s.car_spz, s.id $$;
-- A new row (id < 0) gets an id; the row's id is returned
CREATE OR REPLACE FUNCTION etuser.bridge_settings_save(bridge text, id int, id_car int, date_from timestamp,
  date_to timestamp, reference_no text DEFAULT '', trailer_spz text DEFAULT '') RETURNS int LANGUAGE plpgsql AS $$
BEGIN
  IF id < 0 THEN
    INSERT INTO etuser.bridge_settings (bridge, id_car, date_from, date_to, reference_no, trailer_spz)
    VALUES (bridge, id_car, date_from, date_to, reference_no, trailer_spz) RETURNING bridge_settings.id INTO id;
  ELSE
    UPDATE etuser.bridge_settings b SET id_car = bridge_settings_save.id_car, date_from = bridge_settings_save.date_from,
      date_to = bridge_settings_save.date_to, reference_no = bridge_settings_save.reference_no,
      trailer_spz = bridge_settings_save.trailer_spz
    WHERE b.id = bridge_settings_save.id;
  END IF;
  RETURN id;
END $$;

CREATE OR REPLACE FUNCTION etuser.bridge_actssettings_get(id int DEFAULT NULL, only_active int DEFAULT 0)
RETURNS TABLE (id int, id_car int, car_name text, car_spz text, trailer_spz text, reference_no text,
  date_from timestamp, date_to timestamp, active int) LANGUAGE sql STABLE AS $$
  SELECT s.id, s.id_car, s.car_name, s.car_spz, s.trailer_spz, s.reference_no, s.date_from, s.date_to, s.active
  FROM etuser.bridge_settings_get('ACTS', id, only_active) s $$;
CREATE OR REPLACE FUNCTION etuser.bridge_actssettings_save(id int, id_car int, reference_no text, trailer_spz text,
  date_from timestamp, date_to timestamp) RETURNS int LANGUAGE sql AS $$
  SELECT etuser.bridge_settings_save('ACTS', id, id_car, date_from, date_to, reference_no, trailer_spz) $$;
CREATE OR REPLACE FUNCTION etuser.bridge_boschsettings_get(id int DEFAULT NULL)
RETURNS TABLE (id int, id_car int, car_name text, car_spz text, date_from timestamp, date_to timestamp, active int)
LANGUAGE sql STABLE AS $$
  SELECT s.id, s.id_car, s.car_name, s.car_spz, s.date_from, s.date_to, s.active FROM etuser.bridge_settings_get('BOSCH', id, 0) s $$;
CREATE OR REPLACE FUNCTION etuser.bridge_boschsettings_save(id int, id_car int, date_from timestamp, date_to timestamp)
RETURNS int LANGUAGE sql AS $$
  SELECT etuser.bridge_settings_save('BOSCH', id, id_car, date_from, date_to) $$;
CREATE OR REPLACE FUNCTION etuser.bridge_sycadasettings_get(id int DEFAULT NULL)
RETURNS TABLE (id int, id_car int, car_name text, car_spz text, id_mj int, date_from timestamp, date_to timestamp,
  active int) LANGUAGE sql STABLE AS $$
  SELECT s.id, s.id_car, s.car_name, s.car_spz, s.id_mj, s.date_from, s.date_to, s.active
  FROM etuser.bridge_settings_get('SYCADA', id, 0) s $$;
CREATE OR REPLACE FUNCTION etuser.bridge_sycadasettings_save(id int, id_car int, date_from timestamp, date_to timestamp)
RETURNS int LANGUAGE sql AS $$
  SELECT etuser.bridge_settings_save('SYCADA', id, id_car, date_from, date_to) $$;
CREATE OR REPLACE FUNCTION etuser.bridge_ghtracksettings_get(id int DEFAULT NULL, only_active int DEFAULT 0)
RETURNS TABLE (id int, id_car int, car_name text, car_spz text, id_mj int, date_from timestamp, date_to timestamp,
  active int) LANGUAGE sql STABLE AS $$
  SELECT s.id, s.id_car, s.car_name, s.car_spz, s.id_mj, s.date_from, s.date_to, s.active
  FROM etuser.bridge_settings_get('GHTRACK', id, only_active) s $$;
CREATE OR REPLACE FUNCTION etuser.bridge_ghtracksettings_save(id int, id_car int, date_from timestamp, date_to timestamp)
RETURNS int LANGUAGE sql AS $$
  SELECT etuser.bridge_settings_save('GHTRACK', id, id_car, date_from, date_to) $$;
CREATE OR REPLACE FUNCTION etuser.bridge_s3csettings_get(id int DEFAULT NULL, only_active int DEFAULT 0)
RETURNS TABLE (id int, id_car int, car_name text, car_spz text, id_mj int, date_from timestamp, date_to timestamp,
  active int) LANGUAGE sql STABLE AS $$
  SELECT s.id, s.id_car, s.car_name, s.car_spz, s.id_mj, s.date_from, s.date_to, s.active
  FROM etuser.bridge_settings_get('S3C', id, only_active) s $$;
CREATE OR REPLACE FUNCTION etuser.bridge_s3csettings_save(id int, id_car int, date_from timestamp, date_to timestamp)
RETURNS int LANGUAGE sql AS $$
  SELECT etuser.bridge_settings_save('S3C', id, id_car, date_from, date_to) $$;

-- ACTS: the event types a request's events are of, and each request's (id_position_sending) events (stamp in UTC)
CREATE TABLE IF NOT EXISTS etuser.bridge_acts_event_type (id serial PRIMARY KEY, name text NOT NULL,
  id_msg int NOT NULL DEFAULT -1, type etuser.tinyint NOT NULL DEFAULT 0, value etuser.tinyint NOT NULL DEFAULT 0,
  visible int NOT NULL DEFAULT 1);
CREATE OR REPLACE FUNCTION etuser.bridge_actssettings_geteventtypes()
RETURNS TABLE (id int, name text, id_msg int, type etuser.tinyint, value etuser.tinyint, visible int) LANGUAGE sql STABLE AS $$
  SELECT t.id, t.name, t.id_msg, t.type, t.value, t.visible FROM etuser.bridge_acts_event_type t ORDER BY t.id $$;
CREATE TABLE IF NOT EXISTS etuser.bridge_acts_event (id serial PRIMARY KEY, id_position_sending int NOT NULL,
  id_event_type int NOT NULL, stamp timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'UTC'), sent boolean NOT NULL DEFAULT false,
  reason text NOT NULL DEFAULT '', reserve text NOT NULL DEFAULT '');
CREATE OR REPLACE FUNCTION etuser.bridge_actssettings_geteventhistory(id_position_sending int)
RETURNS TABLE (id int, id_position_sending int, stamp timestamp, sent boolean, id_event_type int, reason text, reserve text)
LANGUAGE sql STABLE AS $$
  SELECT e.id, e.id_position_sending, e.stamp, e.sent, e.id_event_type, e.reason, e.reserve FROM etuser.bridge_acts_event e
  WHERE e.id_position_sending = bridge_actssettings_geteventhistory.id_position_sending ORDER BY e.stamp, e.id $$;
-- A new event (id < 0) is added now
CREATE OR REPLACE FUNCTION etuser.bridge_actsevent_save(id int, id_position_sending int, id_event_type int, reason text,
  reserve text) RETURNS void LANGUAGE plpgsql AS $$
BEGIN
  IF id < 0 THEN
    INSERT INTO etuser.bridge_acts_event (id_position_sending, id_event_type, reason, reserve)
    VALUES (id_position_sending, id_event_type, reason, reserve);
  ELSE
    UPDATE etuser.bridge_acts_event e SET id_event_type = bridge_actsevent_save.id_event_type,
      reason = bridge_actsevent_save.reason, reserve = bridge_actsevent_save.reserve
    WHERE e.id = bridge_actsevent_save.id;
  END IF;
END $$;

-- Lorlalor requests: a car in a centre from date_from to date_to (UTC; NULL: open); those overlapping the span
CREATE TABLE IF NOT EXISTS etuser.car_lorlalor_request (id serial PRIMARY KEY, id_car int NOT NULL,
  date_from timestamp NOT NULL, date_to timestamp, centre text NOT NULL DEFAULT '');
CREATE OR REPLACE FUNCTION etuser.car_getlorlalorrequest(id_car int, date_from timestamp, date_to timestamp)
RETURNS TABLE (id int, id_car int, date_from timestamp, date_to timestamp, centre text, car_name text, car_spz text)
LANGUAGE sql STABLE AS $$
  SELECT r.id, r.id_car, r.date_from, r.date_to, r.centre, c.nazev, c.spz
  FROM etuser.car_lorlalor_request r JOIN etuser.car c ON c.id = r.id_car
  WHERE r.id_car = car_getlorlalorrequest.id_car AND r.date_from <= car_getlorlalorrequest.date_to
    AND (r.date_to IS NULL OR r.date_to >= car_getlorlalorrequest.date_from)
  ORDER BY r.date_from $$;

-- Car groups (etuser.groups of db/plan.sql) have colours (VB colour numbers)
ALTER TABLE etuser.groups ADD COLUMN IF NOT EXISTS fore_color int NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS back_color int NOT NULL DEFAULT 16777215;
CREATE OR REPLACE FUNCTION etuser.car_savegroup(id int, nazev text, bc int, fc int, id_user int) RETURNS void LANGUAGE sql AS $$
  UPDATE etuser.groups g SET name = car_savegroup.nazev, back_color = bc, fore_color = fc WHERE g.id = car_savegroup.id $$;
-- The car groups (type 2) with their colours (CarGroups); no note is kept (id_pozn -1)
CREATE OR REPLACE FUNCTION etuser.car_getgroups()
RETURNS TABLE ("ID" int, "NAZEV" text, "ForeColor" int, "BackColor" int, id_pozn int, note text) LANGUAGE sql STABLE AS $$
  SELECT g.id, g.name, g.fore_color, g.back_color, -1, '' FROM etuser.groups g WHERE g.type = 2 ORDER BY g.name, g.id $$;

-- A value the car's unit reported (BB params of db/protocols.sql, index 0); its edited value stays
CREATE OR REPLACE FUNCTION etuser.car_setmjparams(id_car int, name text, type text, real_value text) RETURNS void
LANGUAGE sql AS $$
  INSERT INTO etuser.mj_param AS p (id_mj, name, type, ndx, real_value, real_time)
  SELECT c.id_mj, car_setmjparams.name, car_setmjparams.type, 0, car_setmjparams.real_value, now()
  FROM etuser.car c WHERE c.id = car_setmjparams.id_car AND c.id_mj <> -1
  ON CONFLICT (id_mj, lower(name), ndx) DO UPDATE SET type = excluded.type, real_value = excluded.real_value,
    real_time = CASE WHEN p.real_value = excluded.real_value THEN p.real_time ELSE now() END $$;

-- Equipment settings groups and their named values. The groups saved here are of type 1 (driving style limits,
-- the items CarSettingsGroupParams saves); no settings are kept per car or driver.
CREATE TABLE IF NOT EXISTS etuser.eq_settings_group (id serial PRIMARY KEY, name text NOT NULL, type int NOT NULL DEFAULT 1);
CREATE TABLE IF NOT EXISTS etuser.eq_settings_item (id_group int NOT NULL, name text NOT NULL, value text NOT NULL,
  PRIMARY KEY (id_group, name));
CREATE OR REPLACE FUNCTION etuser.eqsettings_getgroup(type int) RETURNS TABLE (id int, name text) LANGUAGE sql STABLE AS $$
  SELECT g.id, g.name FROM etuser.eq_settings_group g WHERE g.type = eqsettings_getgroup.type ORDER BY g.name, g.id $$;
CREATE OR REPLACE FUNCTION etuser.eqsettings_getitems(id_group int, id_car int, id_driver int, type int)
RETURNS TABLE (name text, value text) LANGUAGE sql STABLE AS $$
  SELECT i.name, i.value FROM etuser.eq_settings_item i JOIN etuser.eq_settings_group g ON g.id = i.id_group
  WHERE i.id_group = eqsettings_getitems.id_group AND g.type = eqsettings_getitems.type ORDER BY i.name $$;
-- A new group (id < 0) gets an id; the group's id is returned
CREATE OR REPLACE FUNCTION etuser.eqsettings_savegroup(id int, name text) RETURNS int LANGUAGE plpgsql AS $$
BEGIN
  IF id < 0 THEN
    INSERT INTO etuser.eq_settings_group (name) VALUES (name) RETURNING eq_settings_group.id INTO id;
  ELSE
    UPDATE etuser.eq_settings_group g SET name = eqsettings_savegroup.name WHERE g.id = eqsettings_savegroup.id;
  END IF;
  RETURN id;
END $$;
CREATE OR REPLACE FUNCTION etuser.eqsettings_saveitem(id_group int, name text, value text) RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.eq_settings_item VALUES (id_group, name, value)
  ON CONFLICT (id_group, name) DO UPDATE SET value = excluded.value $$;

-- A user's client settings (map labels and themes, signal names Signal_<cid>, logbook style and columns)
CREATE TABLE IF NOT EXISTS etuser.client_settings (id serial PRIMARY KEY, id_user int NOT NULL, category text NOT NULL,
  item_name text NOT NULL, item_index int NOT NULL DEFAULT 0, item_value text NOT NULL DEFAULT '',
  advanced text NOT NULL DEFAULT '');
CREATE OR REPLACE FUNCTION etuser.clientsettings_get(id_user int)
RETURNS TABLE (category text, item_name text, item_index int, item_value text, advanced text) LANGUAGE sql STABLE AS $$
  SELECT s.category, s.item_name, s.item_index, s.item_value, s.advanced FROM etuser.client_settings s
  WHERE s.id_user = clientsettings_get.id_user ORDER BY s.id $$;
-- An item replaces the user's item of that name and index, but LogbookColumns rows are a list (the caller deletes
-- it before saving it anew)
CREATE OR REPLACE FUNCTION etuser.clientsettings_save(id_user int, category text, item_name text, item_index int,
  item_value text, advanced text) RETURNS void LANGUAGE sql AS $$
  DELETE FROM etuser.client_settings s WHERE s.id_user = clientsettings_save.id_user
    AND s.item_name = clientsettings_save.item_name AND s.item_index = clientsettings_save.item_index
    AND s.item_name <> 'LogbookColumns';
  INSERT INTO etuser.client_settings (id_user, category, item_name, item_index, item_value, advanced)
  VALUES (id_user, category, item_name, item_index, item_value, advanced) $$;
CREATE OR REPLACE FUNCTION etuser.clientsettings_delete(id_user int, name_like text) RETURNS void LANGUAGE sql AS $$
  DELETE FROM etuser.client_settings s WHERE s.id_user = clientsettings_delete.id_user AND s.item_name LIKE name_like $$;

-- A user's colour scheme (cid): its entries by position, colours as ARGB numbers
CREATE TABLE IF NOT EXISTS etuser.colors (cid text NOT NULL, id_user int NOT NULL, id_order int NOT NULL, fc int NOT NULL,
  bc int NOT NULL, PRIMARY KEY (cid, id_user, id_order));
CREATE OR REPLACE FUNCTION etuser.colors_getitems(cid text, id_user int)
RETURNS TABLE (id_order int, "FC" int, "BC" int) LANGUAGE sql STABLE AS $$
  SELECT c.id_order, c.fc, c.bc FROM etuser.colors c WHERE c.cid = colors_getitems.cid AND c.id_user = colors_getitems.id_user
  ORDER BY c.id_order $$;
-- The scheme is saved anew: its entries go, then each is added
CREATE OR REPLACE FUNCTION etuser.colors_save(cid text, id_user int) RETURNS void LANGUAGE sql AS $$
  DELETE FROM etuser.colors c WHERE c.cid = colors_save.cid AND c.id_user = colors_save.id_user $$;
CREATE OR REPLACE FUNCTION etuser.colors_saveitem(cid text, id_order int, fc int, bc int, id_user int) RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.colors VALUES (cid, id_user, id_order, fc, bc)
  ON CONFLICT (cid, id_user, id_order) DO UPDATE SET fc = excluded.fc, bc = excluded.bc $$;

-- Car state colours (etuser.colors_status of db/common.sql, VB colour numbers)
CREATE OR REPLACE FUNCTION etuser.colorsstatus_saveitem(id int, bc int, fc int) RETURNS void LANGUAGE sql AS $$
  UPDATE etuser.colors_status c SET back_color = bc, fore_color = fc WHERE c.id = colorsstatus_saveitem.id $$;

-- A system value's text (etuser.system of db/schema.sql)
CREATE OR REPLACE FUNCTION etuser.system_save(name text, value_text text) RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.system (name, value_text) VALUES (name, value_text)
  ON CONFLICT (name) DO UPDATE SET value_text = excluded.value_text $$;

-- The forwarding log
CREATE TABLE IF NOT EXISTS etuser.sped_log (id serial PRIMARY KEY, type text NOT NULL DEFAULT '', text text NOT NULL,
  stamp timestamp NOT NULL DEFAULT now());
CREATE OR REPLACE FUNCTION etuser.spedlog_add(type text, text text) RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.sped_log (type, text) VALUES (coalesce(type, ''), text) $$;

-- The licence: nothing here writes one, so there is none
CREATE TABLE IF NOT EXISTS etuser.licence (licence text NOT NULL);
CREATE OR REPLACE FUNCTION etuser.licence_get() RETURNS TABLE (licence text) LANGUAGE sql STABLE AS $$
  SELECT l.licence FROM etuser.licence l $$;

-- Units (etuser.mj of db/protocols.sql) and their SIMs: a unit's SIM is its phone number (id_sim: the unit's id).
-- -1: all.
CREATE OR REPLACE FUNCTION etuser.mj_get(id_mj int)
RETURNS TABLE (id int, id_pozn int, id_sim int, id_car int, nazev text, ip text, note text) LANGUAGE sql STABLE AS $$
  SELECT m.id, -1, CASE WHEN m.phone_number <> '' THEN m.id ELSE -1 END, coalesce(c.id, -1), m.nazev, m.ip, m.note
  FROM etuser.mj m LEFT JOIN etuser.car c ON c.id_mj = m.id
  WHERE mj_get.id_mj = -1 OR m.id = mj_get.id_mj ORDER BY m.nazev, m.id $$;
CREATE OR REPLACE FUNCTION etuser.sim_getinfo(id_sim int)
RETURNS TABLE (id int, id_prac int, id_comm_group etuser.tinyint, id_pozn int, id_mj int, nazev text, mj_nazev text,
  cis_t text, ip text, poznamka text, stamp float8) LANGUAGE sql STABLE AS $$
  SELECT m.id, -1, 0::etuser.tinyint, -1, m.id, m.phone_number, m.nazev, m.phone_number, m.ip, '', 0::float8
  FROM etuser.mj m WHERE m.phone_number <> '' AND (sim_getinfo.id_sim = -1 OR m.id = sim_getinfo.id_sim)
  ORDER BY m.phone_number, m.id $$;

-- The signals the cars' inputs carry (cid2 of etuser.car_signal, db/common.sql); flag 2: binary (a BI_ input).
-- id: the place in the list.
CREATE OR REPLACE FUNCTION etuser.getsignals(id_lang int)
RETURNS TABLE (id int, id_msg int, flag etuser.tinyint, cid text, nazev text) LANGUAGE sql STABLE AS $$
  SELECT (row_number() OVER (ORDER BY s.cid2))::int, -1,
    (CASE WHEN bool_or(s.cid LIKE 'BI%') THEN 2 ELSE 0 END)::etuser.tinyint, s.cid2, min(s.nazev)
  FROM etuser.car_signal s GROUP BY s.cid2 ORDER BY s.cid2 $$;
