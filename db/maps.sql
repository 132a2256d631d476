-- CMG (Common): response times of the map / route / locate servers, per server URL and client IP. A time of -1 ms
-- means unreachable. A stored time is reused for an hour, then the server is measured again.
CREATE TABLE IF NOT EXISTS etuser.map_access (id serial PRIMARY KEY, flag int NOT NULL DEFAULT 0, name text NOT NULL,
  ip text NOT NULL, "time" int NOT NULL, stamp timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'utc'), UNIQUE (name, ip));
CREATE OR REPLACE FUNCTION etuser.mapaccess_get(client_ip text)
RETURNS TABLE (id int, flag int, name text, ip text, "time" int, stamp timestamp) LANGUAGE sql STABLE AS $$
  SELECT a.id, a.flag, a.name, a.ip, a."time", a.stamp FROM etuser.map_access a
  WHERE a.ip = mapaccess_get.client_ip AND a.stamp > (now() AT TIME ZONE 'utc') - interval '1 hour' $$;
CREATE OR REPLACE FUNCTION etuser.mapaccess_save(name text, client_ip text, "time" int) RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.map_access (name, ip, "time") VALUES (mapaccess_save.name, client_ip, mapaccess_save."time")
  ON CONFLICT (name, ip) DO UPDATE SET "time" = excluded."time", stamp = excluded.stamp $$;
