-- The database of ATR in PostgreSQL's dialect: the tables and the etuser procedures the jobs call, as functions of
-- the same names with the same parameter names and result columns (stubs/SqlServer runs them here).
CREATE SCHEMA etuser;
CREATE DOMAIN etuser.tinyint AS smallint;

-- Localizer: texts by number and language
CREATE TABLE etuser.message (id int NOT NULL, id_lang int NOT NULL, message text NOT NULL, PRIMARY KEY (id, id_lang));
CREATE FUNCTION etuser.message_get(id_lang int, id_from int DEFAULT NULL, id_to int DEFAULT NULL)
RETURNS TABLE ("ID" int, "Message" text) LANGUAGE sql STABLE AS $$
  SELECT m.id, m.message FROM etuser.message m
  WHERE m.id_lang = message_get.id_lang AND m.id >= coalesce(id_from, m.id) AND m.id <= coalesce(id_to, m.id)
  ORDER BY m.id $$;

-- ETDBSettings: company settings (APPFLAG holds the licensed modules)
CREATE TABLE etuser.system (name text PRIMARY KEY, value_text text NOT NULL DEFAULT '', value_num float8 NOT NULL DEFAULT 0);
CREATE FUNCTION etuser.system_get(name text DEFAULT NULL)
RETURNS TABLE (name text, value_text text, value_num float8) LANGUAGE sql STABLE AS $$
  SELECT s.name, s.value_text, s.value_num FROM etuser.system s WHERE system_get.name IS NULL OR s.name = system_get.name $$;

CREATE TABLE etuser.currency_country (country text PRIMARY KEY, currency text NOT NULL);
-- date: the day of an exchange-rate download (CCURRENCIES passes it; a country keeps one currency here)
CREATE FUNCTION etuser.currencycountry_get(country text, date timestamp DEFAULT NULL) RETURNS text LANGUAGE sql STABLE AS $$
  SELECT c.currency FROM etuser.currency_country c WHERE c.country = currencycountry_get.country $$;

-- ETSettings: a user's settings blob per device
CREATE TABLE etuser.app_settings (id_user int NOT NULL, device text NOT NULL, data bytea NOT NULL,
  changed timestamp NOT NULL DEFAULT now(), PRIMARY KEY (id_user, device));
-- settings_storage: 0 global (newest of all), 1 this computer, 2 this user
CREATE FUNCTION etuser.appsettings_get(settings_storage int, id_user int, device text) RETURNS bytea LANGUAGE sql STABLE AS $$
  SELECT s.data FROM etuser.app_settings s
  WHERE (settings_storage <> 2 OR s.id_user = appsettings_get.id_user) AND (settings_storage <> 1 OR s.device = appsettings_get.device)
  ORDER BY s.changed DESC LIMIT 1 $$;
CREATE FUNCTION etuser.appsettings_save(id_user int, device text, data bytea) RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.app_settings (id_user, device, data) VALUES (id_user, device, data)
  ON CONFLICT (id_user, device) DO UPDATE SET data = excluded.data, changed = now() $$;

-- Users of the application (heslo: the password as CommonMethods.unconvert reads it)
CREATE TABLE etuser.users (id serial PRIMARY KEY, cid text NOT NULL UNIQUE, nazev text NOT NULL, heslo text NOT NULL,
  prava int NOT NULL DEFAULT 0);
CREATE FUNCTION etuser.user_login(cid text)
RETURNS TABLE (id int, prava int, cid text, nazev text, heslo text) LANGUAGE sql STABLE AS $$
  SELECT u.id, u.prava, u.cid, u.nazev, u.heslo FROM etuser.users u WHERE u.cid = user_login.cid $$;

-- Cars and drivers, which every part refers to; each job's file adds the columns it needs (ALTER TABLE … ADD COLUMN)
CREATE TABLE etuser.car (id serial PRIMARY KEY, spz text NOT NULL, nazev text NOT NULL DEFAULT '');
CREATE TABLE etuser.driver (id serial PRIMARY KEY, surname text NOT NULL DEFAULT '', firstname text NOT NULL DEFAULT '',
  card text NOT NULL DEFAULT '');
