-- Cars' downloaded tachograph data (.ddd) and what the main view (UC_ATR), ExportDDD and MonthDetails read of it.
-- tco: the tachograph the car's unit reports ('' = none); the cars grid shows such cars green.
ALTER TABLE etuser.car ADD COLUMN IF NOT EXISTS tco text NOT NULL DEFAULT '';

-- One row per file of a download; whoever stores a download inserts its files here:
--   id_car, id_comm_commands: the car and the command (CommCommands) it came with; files of one command are one download
--   type: 1 overview, 2 activities of one day, 3 events and faults, 4 detailed speed, 5 technical data, 6 driver card
--   subtype: type 2 the day's state (0 working, 1 resting, 2 waiting; month bars green/black/yellow, no row red);
--            type 6 the slot (1 driver, 2 codriver); 0 otherwise
--   day: type 2 the day the activities are of (local date), else NULL
--   stamp: when it was downloaded (UTC)
--   id_driver, card_info ('v1|card number|surname|first names'): type 6 the driver and card, else 0 and ''
--   data: the bytes of the file, as written into the exported .ddd
CREATE TABLE IF NOT EXISTS etuser.car_data_ddd (id serial PRIMARY KEY, id_car int NOT NULL,
  id_comm_commands int NOT NULL DEFAULT 0, type int NOT NULL, subtype int NOT NULL DEFAULT 0, day timestamp,
  stamp timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'UTC'), id_driver int NOT NULL DEFAULT 0,
  card_info text NOT NULL DEFAULT '', data bytea NOT NULL DEFAULT '');

-- Every car, with its data's first and last day, the cards last read in its slots; id -1 when it has no data.
-- Every user sees every car.
DROP FUNCTION IF EXISTS etuser.cardataddd_getactual(int, int);
CREATE FUNCTION etuser.cardataddd_getactual(id_user int, id_car int)
RETURNS TABLE (id int, id_car int, spz text, date_from timestamp, date_to timestamp, card1 text, card2 text, tco text)
LANGUAGE sql STABLE AS $$
  SELECT coalesce(max(d.id), -1), c.id, c.spz,
    coalesce(min(d.day) FILTER (WHERE d.type = 2 AND d.subtype < 2), min(d.stamp)),
    coalesce(max(d.day) FILTER (WHERE d.type = 2 AND d.subtype < 2), max(d.stamp)),
    coalesce((array_agg(split_part(d.card_info, '|', 2) ORDER BY d.stamp DESC) FILTER (WHERE d.type = 6 AND d.subtype = 1))[1], ''),
    coalesce((array_agg(split_part(d.card_info, '|', 2) ORDER BY d.stamp DESC) FILTER (WHERE d.type = 6 AND d.subtype = 2))[1], ''),
    c.tco
  FROM etuser.car c LEFT JOIN etuser.car_data_ddd d ON d.id_car = c.id
  WHERE cardataddd_getactual.id_car IN (-1, c.id)
  GROUP BY c.id ORDER BY c.spz $$;

-- type 1: the days from date_from to date_to; type 2: the files downloaded from date_from to date_to (UTC)
CREATE OR REPLACE FUNCTION etuser.cardataddd_gethistory(id_user int, type int, date_from timestamp,
  date_to timestamp DEFAULT NULL, id_car int DEFAULT -1)
RETURNS TABLE (id int, id_car int, id_driver int, type int, subtype int, day timestamp, stamp timestamp)
LANGUAGE sql STABLE AS $$
  SELECT d.id, d.id_car, d.id_driver, d.type, d.subtype, d.day, d.stamp FROM etuser.car_data_ddd d
  WHERE cardataddd_gethistory.id_car IN (-1, d.id_car)
    AND CASE cardataddd_gethistory.type WHEN 1 THEN d.day ELSE d.stamp END BETWEEN date_from AND coalesce(date_to, 'infinity')
  ORDER BY d.id_car, d.day, d.id $$;

-- The files of the downloads that hold a day in the period (type 1) or were downloaded in it (type 2, UTC)
CREATE OR REPLACE FUNCTION etuser.cardataddd_gethisdownload(id_user int, type int, date_from timestamp, date_to timestamp)
RETURNS TABLE (id int, id_car int, id_comm_commands int, type int, subtype int, filesize int, day timestamp,
  stamp timestamp, card_info text, spz text)
LANGUAGE sql STABLE AS $$
  SELECT d.id, d.id_car, d.id_comm_commands, d.type, d.subtype, octet_length(d.data), d.day, d.stamp, d.card_info, c.spz
  FROM etuser.car_data_ddd d JOIN etuser.car c ON c.id = d.id_car
  WHERE CASE cardataddd_gethisdownload.type
    WHEN 1 THEN EXISTS (SELECT 1 FROM etuser.car_data_ddd x WHERE x.id_comm_commands = d.id_comm_commands
                        AND x.id_car = d.id_car AND x.day BETWEEN date_from AND date_to)
    ELSE d.stamp BETWEEN date_from AND date_to END
  ORDER BY d.stamp, d.id $$;

CREATE OR REPLACE FUNCTION etuser.cardataddd_getdata(id int) RETURNS bytea LANGUAGE sql STABLE AS $$
  SELECT d.data FROM etuser.car_data_ddd d WHERE d.id = cardataddd_getdata.id $$;
