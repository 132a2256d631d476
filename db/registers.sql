-- Common's registers and code lists: currencies and their archived rates, expense types and fuel cards, fuel bills and
-- fuel corrections, map points with their types and cars or drivers, report types, driver groups, user names, the
-- cars a client may see, recalculation sets, car centre history, car producers, variants and trailer types.
-- Times are UTC. id -1: all rows.

-- Currencies (CPriceCurrencies; CCURRENCIES): amount is the number of units a rate is given for
CREATE TABLE IF NOT EXISTS etuser.currency (id serial PRIMARY KEY, currency_code text NOT NULL UNIQUE,
  currency_text text NOT NULL DEFAULT '', abbrev text NOT NULL DEFAULT '', amount int NOT NULL DEFAULT 1);
CREATE OR REPLACE FUNCTION etuser.currency_get()
RETURNS TABLE (id int, currency_code text, currency_text text, abbrev text) LANGUAGE sql STABLE AS $$
  SELECT c.id, c.currency_code, c.currency_text, c.abbrev FROM etuser.currency c ORDER BY c.currency_code $$;
-- A currency's rate in the home country's currency from date_from on (one unit of it, as the rate lists give it)
CREATE TABLE IF NOT EXISTS etuser.currency_archive (currency_code text NOT NULL, home_country text NOT NULL,
  date_from timestamp NOT NULL, exchange float8 NOT NULL, PRIMARY KEY (currency_code, home_country, date_from));
-- 1 when the rate was archived, 0 when that day's rate was there already
CREATE OR REPLACE FUNCTION etuser.currencyarchive_save(date_from timestamp, exchange float8, currency_code text,
  home_country text) RETURNS int LANGUAGE sql AS $$
  WITH i AS (INSERT INTO etuser.currency_archive VALUES (currencyarchive_save.currency_code,
    currencyarchive_save.home_country, currencyarchive_save.date_from, currencyarchive_save.exchange)
    ON CONFLICT DO NOTHING RETURNING 1)
  SELECT count(*)::int FROM i $$;
-- Every currency with its newest rate for the home country (NULL: none archived, e.g. the home currency)
CREATE OR REPLACE FUNCTION etuser.expense_currencyget(home_country text)
RETURNS TABLE (currency_code text, currency_text text, abbrev text, exchange float8, amount int) LANGUAGE sql STABLE AS $$
  SELECT c.currency_code, c.currency_text, c.abbrev,
    (SELECT a.exchange FROM etuser.currency_archive a
     WHERE a.currency_code = c.currency_code AND a.home_country = expense_currencyget.home_country
     ORDER BY a.date_from DESC LIMIT 1), c.amount
  FROM etuser.currency c ORDER BY c.currency_code $$;

-- Expense types and fuel cards of the expenses import (matched by desc)
CREATE TABLE IF NOT EXISTS etuser.sped_expanses_type (id serial PRIMARY KEY, name text NOT NULL, "desc" text NOT NULL,
  id_external text NOT NULL DEFAULT '');
CREATE OR REPLACE FUNCTION etuser.sped_expansestype_get()
RETURNS TABLE (id int, name text, "desc" text, id_external text) LANGUAGE sql STABLE AS $$
  SELECT t.id, t.name, t."desc", t.id_external FROM etuser.sped_expanses_type t ORDER BY t."desc" $$;
CREATE TABLE IF NOT EXISTS etuser.sped_fuel_card (id serial PRIMARY KEY, name text NOT NULL, "desc" text NOT NULL,
  id_external text NOT NULL DEFAULT '');
CREATE OR REPLACE FUNCTION etuser.sped_fuelcard_get()
RETURNS TABLE (name text, "desc" text, id_external text) LANGUAGE sql STABLE AS $$
  SELECT f.name, f."desc", f.id_external FROM etuser.sped_fuel_card f ORDER BY f."desc" $$;

-- Fuel bills of a car (type: CFuel.FuelTypes; id_country: etuser.country; currency: a currency_code)
CREATE TABLE IF NOT EXISTS etuser.fuel (id serial PRIMARY KEY, id_car int NOT NULL, type etuser.tinyint NOT NULL,
  date timestamp NOT NULL, locality text NOT NULL DEFAULT '', id_country int NOT NULL DEFAULT -1,
  currency text NOT NULL DEFAULT '', id_card text NOT NULL DEFAULT '', amount real NOT NULL DEFAULT 0,
  price real NOT NULL DEFAULT 0, price_vat real NOT NULL DEFAULT 0, provider text NOT NULL DEFAULT '');
CREATE OR REPLACE FUNCTION etuser.fuel_get(id_car int, date_from timestamp, date_to timestamp)
RETURNS TABLE (id int, id_car int, type etuser.tinyint, date timestamp, locality text, id_country int, currency text,
  id_card text, amount real, price real, price_vat real, car_name text, car_spz text, country_code text, provider text)
LANGUAGE sql STABLE AS $$
  SELECT f.id, f.id_car, f.type, f.date, f.locality, f.id_country, f.currency, f.id_card, f.amount, f.price, f.price_vat,
    c.nazev, c.spz, coalesce(k.cid, ''), f.provider
  FROM etuser.fuel f JOIN etuser.car c ON c.id = f.id_car LEFT JOIN etuser.country k ON k.id = f.id_country
  WHERE f.id_car = fuel_get.id_car AND f.date BETWEEN fuel_get.date_from AND fuel_get.date_to ORDER BY f.date $$;

-- Fuel corrections of the fuel report: the amount a car's fuelling at date is corrected to
CREATE TABLE IF NOT EXISTS etuser.fuel_corr (id serial PRIMARY KEY, id_car int NOT NULL, date timestamp NOT NULL,
  amount float8 NOT NULL);
CREATE OR REPLACE FUNCTION etuser.fuelcorr_get(id_car int, date_from timestamp, date_to timestamp)
RETURNS TABLE (id int, date timestamp, amount float8) LANGUAGE sql STABLE AS $$
  SELECT f.id, f.date, f.amount FROM etuser.fuel_corr f
  WHERE f.id_car = fuelcorr_get.id_car AND f.date BETWEEN fuelcorr_get.date_from AND fuelcorr_get.date_to ORDER BY f.date $$;
-- id -1: a new correction
CREATE OR REPLACE FUNCTION etuser.fuelcorr_save(id int, id_car int, date timestamp, amount float8) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
  IF id = -1 THEN
    INSERT INTO etuser.fuel_corr (id_car, date, amount) VALUES (fuelcorr_save.id_car, fuelcorr_save.date, fuelcorr_save.amount);
  ELSE
    UPDATE etuser.fuel_corr f SET id_car = fuelcorr_save.id_car, date = fuelcorr_save.date, amount = fuelcorr_save.amount
    WHERE f.id = fuelcorr_save.id;
  END IF;
END $$;

-- Map points and their types (colours: VB colour ints; id_msg: the type's name in etuser.message); a point belongs
-- to the cars and drivers of its items (car 1: id_item is a car, 0: a driver)
CREATE TABLE IF NOT EXISTS etuser.map_point_type (type text PRIMARY KEY, flag int NOT NULL DEFAULT 0,
  id_msg int NOT NULL DEFAULT 0, id_external text NOT NULL DEFAULT '', backcolor int NOT NULL DEFAULT 16777215,
  forecolor int NOT NULL DEFAULT 0);
CREATE OR REPLACE FUNCTION etuser.mappointtypes_get()
RETURNS TABLE (flag int, type text, id_msg int, id_external text, backcolor int, forecolor int) LANGUAGE sql STABLE AS $$
  SELECT t.flag, t.type, t.id_msg, t.id_external, t.backcolor, t.forecolor FROM etuser.map_point_type t ORDER BY t.type $$;
CREATE TABLE IF NOT EXISTS etuser.map_point (id serial PRIMARY KEY, flags int NOT NULL DEFAULT 0,
  type text NOT NULL REFERENCES etuser.map_point_type, name text NOT NULL, display_name text NOT NULL DEFAULT '',
  radius float8 NOT NULL DEFAULT 0, id_external text NOT NULL DEFAULT '', postal_code text NOT NULL DEFAULT '',
  short_address text NOT NULL DEFAULT '', wgs_x float8 NOT NULL, wgs_y float8 NOT NULL);
CREATE TABLE IF NOT EXISTS etuser.map_point_item (id_mappoint int NOT NULL, car int NOT NULL, id_item int NOT NULL,
  PRIMARY KEY (id_mappoint, car, id_item));
-- Without id_mappoint: every point
CREATE OR REPLACE FUNCTION etuser.mappoints_get(id_mappoint int DEFAULT NULL)
RETURNS TABLE (id int, flags int, type text, name text, display_name text, radius float8, id_external text,
  postal_code text, short_address text, wgs_x float8, wgs_y float8) LANGUAGE sql STABLE AS $$
  SELECT p.id, p.flags, p.type, p.name, p.display_name, p.radius, p.id_external, p.postal_code, p.short_address, p.wgs_x,
    p.wgs_y
  FROM etuser.map_point p WHERE mappoints_get.id_mappoint IS NULL OR p.id = mappoints_get.id_mappoint ORDER BY p.name, p.id $$;
CREATE OR REPLACE FUNCTION etuser.mappoints_getitems(id_mappoint int, cars int) RETURNS TABLE (id int) LANGUAGE sql STABLE AS $$
  SELECT i.id_item FROM etuser.map_point_item i
  WHERE i.id_mappoint = mappoints_getitems.id_mappoint AND i.car = mappoints_getitems.cars ORDER BY i.id_item $$;
-- The points of a car's items, of a driver's items
CREATE OR REPLACE FUNCTION etuser.mappoints_getbycar(id_car int)
RETURNS TABLE (id int, flags int, type text, name text, display_name text, radius float8, id_external text,
  postal_code text, short_address text, wgs_x float8, wgs_y float8) LANGUAGE sql STABLE AS $$
  SELECT p.* FROM etuser.mappoints_get() p JOIN etuser.map_point_item i
    ON i.id_mappoint = p.id AND i.car = 1 AND i.id_item = mappoints_getbycar.id_car $$;
CREATE OR REPLACE FUNCTION etuser.mappoints_getbydriver(id_driver int)
RETURNS TABLE (id int, flags int, type text, name text, display_name text, radius float8, id_external text,
  postal_code text, short_address text, wgs_x float8, wgs_y float8) LANGUAGE sql STABLE AS $$
  SELECT p.* FROM etuser.mappoints_get() p JOIN etuser.map_point_item i
    ON i.id_mappoint = p.id AND i.car = 0 AND i.id_item = mappoints_getbydriver.id_driver $$;

-- Report types (name: the text id_msg in the language, else name); flags: those with any of its bits.
-- Every report is open to every user.
CREATE TABLE IF NOT EXISTS etuser.report_type (id serial PRIMARY KEY, cid text NOT NULL UNIQUE, name text NOT NULL,
  id_msg int, flags int NOT NULL DEFAULT 0);
CREATE OR REPLACE FUNCTION etuser.getreporttypes(id_lang int, id int DEFAULT NULL, cid text DEFAULT NULL,
  flags int DEFAULT NULL, id_user int DEFAULT NULL)
RETURNS TABLE (id int, cid text, name text) LANGUAGE sql STABLE AS $$
  SELECT r.id, r.cid, coalesce(m.message, r.name) FROM etuser.report_type r
  LEFT JOIN etuser.message m ON m.id = r.id_msg AND m.id_lang = getreporttypes.id_lang
  WHERE (getreporttypes.id IS NULL OR r.id = getreporttypes.id) AND (getreporttypes.cid IS NULL OR r.cid = getreporttypes.cid)
    AND (getreporttypes.flags IS NULL OR r.flags & getreporttypes.flags <> 0)
  ORDER BY r.id $$;

-- Driver groups: the groups of type 3 (GROUP_TYPE.Drivers) in etuser.groups (plan.sql)
CREATE OR REPLACE FUNCTION etuser.drivergroup_get(id int DEFAULT -1) RETURNS TABLE (id int, name text) LANGUAGE sql STABLE AS $$
  SELECT g.id, g.name FROM etuser.groups g WHERE g.type = 3 AND drivergroup_get.id IN (-1, g.id) ORDER BY g.name $$;

-- Users' names
CREATE OR REPLACE FUNCTION etuser.user_getname()
RETURNS TABLE (id int, cid text, firstname text, lastname text) LANGUAGE sql STABLE AS $$
  SELECT u.id, u.cid, u.firstname, u.lastname FROM etuser.users u ORDER BY u.id $$;

-- The cars a (client) user may see, each from date_from until date_to (NULL: open)
CREATE TABLE IF NOT EXISTS etuser.client_access (id serial PRIMARY KEY, id_user int NOT NULL, id_car int NOT NULL,
  date_from timestamp NOT NULL, date_to timestamp);
CREATE OR REPLACE FUNCTION etuser.clientaccesscars(id_user int)
RETURNS TABLE (id int, id_car int, date_from timestamp, date_to timestamp, nazev text, spz text) LANGUAGE sql STABLE AS $$
  SELECT a.id, a.id_car, a.date_from, a.date_to, c.nazev, c.spz FROM etuser.client_access a JOIN etuser.car c ON c.id = a.id_car
  WHERE a.id_user = clientaccesscars.id_user ORDER BY c.spz, a.date_from $$;

-- Recalculation sets: the pieces of a car's input (1-4 the analog inputs, 5 the weight), dest = coeff_a * src + coeff_b;
-- sort 0 by source, else by destination value
CREATE TABLE IF NOT EXISTS etuser.recalc (id serial PRIMARY KEY, id_car int NOT NULL, id_input int NOT NULL,
  src_value_min float8 NOT NULL, src_value_max float8 NOT NULL, dest_value_min float8 NOT NULL,
  dest_value_max float8 NOT NULL, coeff_a float8 NOT NULL, coeff_b float8 NOT NULL);
CREATE OR REPLACE FUNCTION etuser.recalc_get(id_car int, id_input int, sort int)
RETURNS TABLE (src_value_min float8, src_value_max float8, dest_value_min float8, dest_value_max float8, coeff_a float8,
  coeff_b float8) LANGUAGE sql STABLE AS $$
  SELECT r.src_value_min, r.src_value_max, r.dest_value_min, r.dest_value_max, r.coeff_a, r.coeff_b FROM etuser.recalc r
  WHERE r.id_car = recalc_get.id_car AND r.id_input = recalc_get.id_input
  ORDER BY CASE WHEN recalc_get.sort = 0 THEN r.src_value_max ELSE r.dest_value_max END $$;

-- A car's periods in car centres (etuser.car_centre; id_centre -1: none), date_to NULL: until now
CREATE TABLE IF NOT EXISTS etuser.car_centre_history (id serial PRIMARY KEY, id_car int NOT NULL, id_centre int NOT NULL,
  date_from timestamp NOT NULL, date_to timestamp);
CREATE OR REPLACE FUNCTION etuser.carcentrehistory_get(id_car int)
RETURNS TABLE (id int, id_centre int, id_car int, name text, date_from timestamp, date_to timestamp) LANGUAGE sql STABLE AS $$
  SELECT h.id, h.id_centre, h.id_car, coalesce(c.name, ''), h.date_from, h.date_to FROM etuser.car_centre_history h
  LEFT JOIN etuser.car_centre c ON c.id = h.id_centre WHERE h.id_car = carcentrehistory_get.id_car ORDER BY h.date_from $$;
-- The periods of the centre's cars that overlap date_from - date_to
CREATE OR REPLACE FUNCTION etuser.carcentrehistory_getcars(id_centre int, date_from timestamp, date_to timestamp)
RETURNS TABLE (id int, id_centre int, id_car int, name text, date_from timestamp, date_to timestamp) LANGUAGE sql STABLE AS $$
  SELECT h.id, h.id_centre, h.id_car, c.name, h.date_from, h.date_to FROM etuser.car_centre_history h
  JOIN etuser.car_centre c ON c.id = h.id_centre
  WHERE h.id_centre = carcentrehistory_getcars.id_centre AND h.date_from < carcentrehistory_getcars.date_to
    AND (h.date_to IS NULL OR h.date_to > carcentrehistory_getcars.date_from)
  ORDER BY h.id_car, h.date_from $$;

-- Car producers, car variants, trailer types
CREATE TABLE IF NOT EXISTS etuser.car_producer (id serial PRIMARY KEY, nazev text NOT NULL);
CREATE OR REPLACE FUNCTION etuser.carproducer_get(id int) RETURNS TABLE (id int, nazev text) LANGUAGE sql STABLE AS $$
  SELECT p.id, p.nazev FROM etuser.car_producer p WHERE carproducer_get.id IN (-1, p.id) ORDER BY p.nazev $$;
CREATE TABLE IF NOT EXISTS etuser.car_variant (id serial PRIMARY KEY, name text NOT NULL);
CREATE OR REPLACE FUNCTION etuser.car_getvariant(id int) RETURNS TABLE (id int, name text) LANGUAGE sql STABLE AS $$
  SELECT v.id, v.name FROM etuser.car_variant v WHERE car_getvariant.id IN (-1, v.id) ORDER BY v.name $$;
CREATE TABLE IF NOT EXISTS etuser.trailer_type (id serial PRIMARY KEY, nazev text NOT NULL);
CREATE OR REPLACE FUNCTION etuser.trailertype_get(id int) RETURNS TABLE (id int, nazev text) LANGUAGE sql STABLE AS $$
  SELECT t.id, t.nazev FROM etuser.trailer_type t WHERE trailertype_get.id IN (-1, t.id) ORDER BY t.nazev $$;
