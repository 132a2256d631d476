-- What a fresh installation holds: the user to log in with (admin / admin) and the company settings.
-- APPFLAG 255 is the product's default set of modules: the ATR module (0x800) is not among them.
INSERT INTO etuser.users (cid, nazev, heslo, prava) VALUES ('admin', 'Administrator', '25>:?', -1);
INSERT INTO etuser.system (name, value_text, value_num) VALUES ('APPFLAG', '255', 255), ('HOME_COUNTRY_CODE', 'CZ', 0);
INSERT INTO etuser.currency_country VALUES ('CZ', 'CZK');
