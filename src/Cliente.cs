/*
 * Keeps client records in a SQLite table named cliente and reports every outcome as a Retorno
 * instead of throwing. TOCliente carries one row as four Campo fields, so an unset field can be
 * told apart from a zero or empty value. RNCliente creates the table when it is constructed.
 * Listar then reads all rows ordered by code, while Incluir, Alterar and Excluir each hand a
 * statement to Executar, which binds the fields as parameters and turns database errors into a
 * failed result. All calls share the connection given to the constructor, which must already be
 * open.
 */
using System;
using System.Collections.Generic;
using Altavex.Lannorel.Pxcbtoxn;
using Altavex.Lannorel.Pxcoiexn;
using Mono.Data.Sqlite;

namespace Altavex.Lannorel.Pxcbtoxn
{
    public class TOCliente
    {
        /// <summary>
        /// Every property starts as an empty Campo, so a TOCliente built by hand has no content in
        /// any field until one is assigned.
        /// </summary>
        public Campo<double> CodCliente { get; set; } = new Campo<double>();
        public Campo<string> NomeCliente { get; set; } = new Campo<string>();
        public Campo<double> Telefone { get; set; } = new Campo<double>();
        public Campo<string> TipoPessoa { get; set; } = new Campo<string>();
    }
}

namespace Altavex.Lannorel.Pxcsclxn
{
    public class RNCliente
    {
        private readonly SqliteConnection conexao;

        public RNCliente(SqliteConnection conexao)
        {
            this.conexao = conexao;
            // Runs on every construction, and IF NOT EXISTS keeps an existing table and its rows.
            // Code and phone are stored as REAL, which matches the double fields.
            using (SqliteCommand comando = new SqliteCommand("CREATE TABLE IF NOT EXISTS cliente (cod_cliente REAL PRIMARY KEY, nome_cliente TEXT NOT NULL, telefone REAL, tipo_pessoa TEXT NOT NULL)", conexao))
            {
                comando.ExecuteNonQuery();
            }
        }

        public Retorno<List<TOCliente>> Listar(TOCliente toCliente)
        {
            try
            {
                List<TOCliente> lista = new List<TOCliente>();
                using (SqliteCommand comando = new SqliteCommand("SELECT cod_cliente, nome_cliente, telefone, tipo_pessoa FROM cliente ORDER BY cod_cliente", conexao))
                using (SqliteDataReader leitor = comando.ExecuteReader())
                {
                    while (leitor.Read())
                    {
                        TOCliente item = new TOCliente();
                        item.CodCliente = new Campo<double>(leitor.GetDouble(0));
                        item.NomeCliente = new Campo<string>(leitor.GetString(1));
                        // A NULL phone is not read, so Telefone keeps the empty Campo from the
                        // initializer and later prints as an empty string.
                        if (!leitor.IsDBNull(2))
                        {
                            item.Telefone = new Campo<double>(leitor.GetDouble(2));
                        }
                        item.TipoPessoa = new Campo<string>(leitor.GetString(3));
                        lista.Add(item);
                    }
                }
                // The message counts the rows read: three rows give "3 cliente(s)".
                return new Retorno<List<TOCliente>>(true, String.Format("{0} cliente(s)", lista.Count), lista);
            }
            catch (Exception ex)
            {
                // Any failure, such as a closed connection, gives Ok false, the exception message
                // and null data.
                return new Retorno<List<TOCliente>>(false, ex.Message, null);
            }
        }

        public Retorno<int> Incluir(TOCliente toCliente)
        {
            // Checks the required fields in this order and names only the first one missing. A
            // client with a code but no name gives "Informe o conteúdo para nome_cliente" even
            // when the type is also missing. The phone is optional and is stored as NULL.
            string faltando = !toCliente.CodCliente.TemConteudo ? "cod_cliente"
                : !toCliente.NomeCliente.TemConteudo ? "nome_cliente"
                : !toCliente.TipoPessoa.TemConteudo ? "tipo_pessoa" : null;
            if (faltando != null)
            {
                return new Retorno<int>(false, "Informe o conteúdo para " + faltando, 0);
            }
            // A code that already exists breaks the primary key, and Executar then returns Ok
            // false with the database message.
            return Executar("INSERT INTO cliente (cod_cliente, nome_cliente, telefone, tipo_pessoa) VALUES (@cod, @nome, @telefone, @tipo)", toCliente, "Cliente incluído.");
        }

        public Retorno<int> Alterar(TOCliente toCliente)
        {
            // No field is checked here. An unknown code updates no row and still returns Ok true
            // with a count of 0. The type column is not part of the SET.
            return Executar("UPDATE cliente SET nome_cliente = @nome, telefone = @telefone WHERE cod_cliente = @cod", toCliente, "Cliente alterado.");
        }

        public Retorno<int> Excluir(TOCliente toCliente)
        {
            return Executar("DELETE FROM cliente WHERE cod_cliente = @cod", toCliente, "Cliente excluído.");
        }

        private Retorno<int> Executar(string sql, TOCliente toCliente, string mensagem)
        {
            try
            {
                using (SqliteCommand comando = new SqliteCommand(sql, conexao))
                {
                    // All four parameters are bound whatever the statement uses, so one helper
                    // serves insert, update and delete.
                    comando.Parameters.AddWithValue("@cod", Valor(toCliente.CodCliente));
                    comando.Parameters.AddWithValue("@nome", Valor(toCliente.NomeCliente));
                    comando.Parameters.AddWithValue("@telefone", Valor(toCliente.Telefone));
                    comando.Parameters.AddWithValue("@tipo", Valor(toCliente.TipoPessoa));
                    // Dados holds the number of rows the statement changed.
                    return new Retorno<int>(true, mensagem, comando.ExecuteNonQuery());
                }
            }
            catch (Exception ex)
            {
                return new Retorno<int>(false, ex.Message, 0);
            }
        }

        private static object Valor<T>(Campo<T> campo)
        {
            // An unset field is bound as DBNull, so its column gets SQL NULL; for a NOT NULL
            // column the statement then fails.
            return campo.TemConteudo ? (object)campo.Valor : DBNull.Value;
        }
    }
}
