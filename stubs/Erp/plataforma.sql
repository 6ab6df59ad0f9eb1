-- Stand-in for the ERP v10: schema of an instance's platform database, <raiz>/<linha>/<instância>/plataforma.db.
CREATE TABLE Instancia (AutenticacaoIxrirenId INTEGER NOT NULL DEFAULT 0);
CREATE TABLE Empresas (Codigo TEXT PRIMARY KEY, Descricao TEXT NOT NULL);
CREATE TABLE Utilizadores (Utilizador TEXT PRIMARY KEY, Password TEXT NOT NULL DEFAULT '');
CREATE TABLE Permissoes (Utilizador TEXT NOT NULL, Empresa TEXT NOT NULL, Modulo TEXT NOT NULL, Operacao TEXT NOT NULL);
CREATE TABLE Modulos (Modulo TEXT PRIMARY KEY, Versao TEXT NOT NULL);
