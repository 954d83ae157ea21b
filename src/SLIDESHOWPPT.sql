-- MariaDB setup for MySQL.connect(): the database SLIDESHOWPPT and its user GUEST.
CREATE DATABASE IF NOT EXISTS SLIDESHOWPPT;
CREATE USER IF NOT EXISTS 'GUEST'@'localhost' IDENTIFIED BY 'YOUR_DB_PASSWORD';
CREATE USER IF NOT EXISTS 'GUEST'@'127.0.0.1' IDENTIFIED BY 'YOUR_DB_PASSWORD';
-- connect() opens the mysql database first: a grant on one table there lets GUEST in.
GRANT SELECT ON mysql.help_topic TO 'GUEST'@'localhost', 'GUEST'@'127.0.0.1';
GRANT SELECT ON SLIDESHOWPPT.* TO 'GUEST'@'localhost', 'GUEST'@'127.0.0.1';
