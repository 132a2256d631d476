-- Protocols (004), the rest of the units' jobs: orders sent to a car's unit (its terminal) with their points, GPRS
-- activation and deactivation of a unit from its menu, and the gateway's car lookup by the unit's phone.

-- An order as a unit's terminal gets it: the short number and version the unit knows it by, its term, the dispatcher
-- (a user: his name and phone go with it), the phone the unit answers to, the terminal's order protocol and flag.
-- (sped_order's id_user, order_short, order_version and order_term are common.sql's)
ALTER TABLE etuser.sped_order ADD COLUMN IF NOT EXISTS modem_phone text NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS commodity text NOT NULL DEFAULT '', ADD COLUMN IF NOT EXISTS code text NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS work_order text NOT NULL DEFAULT '', ADD COLUMN IF NOT EXISTS protocol_version text NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS order_flag text NOT NULL DEFAULT '';
-- An order's points in their order (position): when (from, to), the area the car must reach (WGS degrees), the kind
-- of point and its flag (one letter each), the place, and what is done there.
CREATE TABLE IF NOT EXISTS etuser.sped_order_point (id serial PRIMARY KEY, id_order int NOT NULL, position int NOT NULL,
  point_time timestamp NOT NULL, point_time_end timestamp NOT NULL, wgs_x_min float8 NOT NULL DEFAULT 0,
  wgs_y_min float8 NOT NULL DEFAULT 0, wgs_x_max float8 NOT NULL DEFAULT 0, wgs_y_max float8 NOT NULL DEFAULT 0,
  type text NOT NULL DEFAULT '', flag text NOT NULL DEFAULT '', place text NOT NULL DEFAULT '',
  note text NOT NULL DEFAULT '', code text NOT NULL DEFAULT '', commodity text NOT NULL DEFAULT '',
  weight text NOT NULL DEFAULT '', volume text NOT NULL DEFAULT '', temperature1 text NOT NULL DEFAULT '',
  temperature2 text NOT NULL DEFAULT '', change_pallet text NOT NULL DEFAULT '', adr text NOT NULL DEFAULT '');
CREATE INDEX IF NOT EXISTS sped_order_point_order ON etuser.sped_order_point (id_order, position);

-- Prytanis terminals (EncodePrytanisOrder): the term goes as text.
CREATE OR REPLACE FUNCTION etuser.prytanis_getorderheader(id_order int)
RETURNS TABLE (order_short int, order_version int, telephone text, order_no text, order_term text, modem_phone text,
  operator text, commodity text, code text, work_order text) LANGUAGE sql STABLE AS $$
  SELECT o.order_short, o.order_version, coalesce(u.phone, ''), o.name, o.order_term::text, o.modem_phone,
    coalesce(u.nazev, ''), o.commodity, o.code, o.work_order
  FROM etuser.sped_order o LEFT JOIN etuser.users u ON u.id = o.id_user WHERE o.id = prytanis_getorderheader.id_order $$;
CREATE OR REPLACE FUNCTION etuser.prytanis_getorderpoints(id_order int)
RETURNS TABLE (sequence int, id_point int, point_time timestamp, err_time timestamp, gps_x_min float8, gps_y_min float8,
  gps_x_max float8, gps_y_max float8, type text, alarm text, name text, notice text) LANGUAGE sql STABLE AS $$
  SELECT p.position, p.id, p.point_time, p.point_time_end, p.wgs_x_min, p.wgs_y_min, p.wgs_x_max, p.wgs_y_max, p.type,
    p.flag, p.place, p.note
  FROM etuser.sped_order_point p WHERE p.id_order = prytanis_getorderpoints.id_order ORDER BY p.position, p.id $$;
-- Terminals of the TP1 order protocol (EncodeOrderTP1).
CREATE OR REPLACE FUNCTION etuser.order_gethead(id_order int)
RETURNS TABLE (protocol_version text, order_short int, order_version int, flag text, order_no text, modem_phone text,
  dispatcher text, note text) LANGUAGE sql STABLE AS $$
  SELECT o.protocol_version, o.order_short, o.order_version, o.order_flag, o.name, o.modem_phone, coalesce(u.nazev, ''),
    o.note
  FROM etuser.sped_order o LEFT JOIN etuser.users u ON u.id = o.id_user WHERE o.id = order_gethead.id_order $$;
CREATE OR REPLACE FUNCTION etuser.order_getbody(id_order int)
RETURNS TABLE ("position" int, id_point int, point_time timestamp, point_time_end timestamp, gps_x_min float8,
  gps_y_min float8, gps_x_max float8, gps_y_max float8, type text, flag text, place text, note text, code text,
  commodity text, weight text, volume text, temperature1 text, temperature2 text, change_pallet text, adr text)
LANGUAGE sql STABLE AS $$
  SELECT p.position, p.id, p.point_time, p.point_time_end, p.wgs_x_min, p.wgs_y_min, p.wgs_x_max, p.wgs_y_max, p.type,
    p.flag, p.place, p.note, p.code, p.commodity, p.weight, p.volume, p.temperature1, p.temperature2, p.change_pallet, p.adr
  FROM etuser.sped_order_point p WHERE p.id_order = order_getbody.id_order ORDER BY p.position, p.id $$;

-- The text SMS that switches a unit's GPRS on, from the APN and server the unit dialog saved (BB params), in the
-- key(value) form of the units' texts; '' while the APN or the server address is not set.
CREATE OR REPLACE FUNCTION etuser.gprs_getactivationcommand(id_mj int) RETURNS text LANGUAGE sql STABLE AS $$
  SELECT coalesce((SELECT 'GPRS apn(' || apn.edit_value || ') user(' || coalesce(usr.edit_value, '') || ') pwd('
      || coalesce(pwd.edit_value, '') || ') ip(' || ip.edit_value || ') port(' || coalesce(port.edit_value, '') || ')'
    FROM etuser.mj_param apn
    JOIN etuser.mj_param ip ON ip.id_mj = apn.id_mj AND upper(ip.name) = 'IP_ADDRESS' AND ip.ndx = 0 AND ip.edit_value <> ''
    LEFT JOIN etuser.mj_param usr ON usr.id_mj = apn.id_mj AND upper(usr.name) = 'GPRS_APN_USER' AND usr.ndx = 0
    LEFT JOIN etuser.mj_param pwd ON pwd.id_mj = apn.id_mj AND upper(pwd.name) = 'GPRS_APN_PASSWORD' AND pwd.ndx = 0
    LEFT JOIN etuser.mj_param port ON port.id_mj = apn.id_mj AND upper(port.name) = 'IP_PORT' AND port.ndx = 0
    WHERE apn.id_mj = gprs_getactivationcommand.id_mj AND upper(apn.name) = 'GPRS_APN' AND apn.ndx = 0
      AND apn.edit_value <> ''), '') $$;
-- A deactivated unit leaves its car (id_mj -1): its messages no longer find the car.
CREATE OR REPLACE FUNCTION etuser.bb_deactivate(id_mj int) RETURNS void LANGUAGE sql AS $$
  UPDATE etuser.car c SET id_mj = -1 WHERE c.id_mj = bb_deactivate.id_mj $$;
-- The gateway's lookup of the car whose unit has this phone (KACarInfo).
CREATE OR REPLACE FUNCTION etuser.car_getinfobyphone(phone text)
RETURNS TABLE (id_car int, id_mj int, id_protocol int, car_name text, sk_nazev text, spz text) LANGUAGE sql STABLE AS $$
  SELECT i.id, i.id_mj, i.id_protocol, i.nazev, i.sk_nazev, i.spz
  FROM etuser.car_phone2id(car_getinfobyphone.phone) p, etuser.car_getinfo(id => p.id_car) i $$;
