#!/usr/bin/env bash
# Prepara la base de datos local de WELVAVEX.CuentasPorCobrar, como root:
# instala PostgreSQL de Debian si falta, arranca el clúster local, crea el rol y la base cxc
# si faltan y carga db/cxc.sql de nuevo.
set -euo pipefail
cd "$(dirname "$0")"

if ! ls /usr/lib/postgresql/*/bin/postgres >/dev/null 2>&1; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y postgresql
fi
version=$(ls /usr/lib/postgresql | sort -n | tail -n 1)
pg_lsclusters -h | grep -q "^$version main" || pg_createcluster "$version" main
pg_ctlcluster "$version" main status >/dev/null || pg_ctlcluster "$version" main start

sql() { runuser -u postgres -- psql -q -v ON_ERROR_STOP=1 "$@"; }
sql -tAc "SELECT 1 FROM pg_roles WHERE rolname = 'cxc'" | grep -q 1 \
    || sql -c "CREATE ROLE cxc LOGIN PASSWORD 'cxc'"
sql -tAc "SELECT 1 FROM pg_database WHERE datname = 'cxc'" | grep -q 1 \
    || runuser -u postgres -- createdb -O cxc cxc
{
    echo "SET client_min_messages = warning; DROP SCHEMA IF EXISTS public CASCADE; CREATE SCHEMA public AUTHORIZATION cxc; SET ROLE cxc;"
    cat cxc.sql
} | sql -d cxc
echo "Base de datos cxc lista"
