/*
 * Holds the shared database connection and the small result and field types that the business
 * classes return and accept.
 */
using System;
using Mono.Data.Sqlite;

namespace Altavex.Lannorel.Pxcoiexn
{
    public static class Infra
    {
        // Opened by AplicacaoTela on the database path; a SQLite file stands in for the .mdb.
        internal static SqliteConnection Conexao;

        /// <summary>
        /// Builds a business class through its constructor that takes the connection, so T needs
        /// such a constructor and AplicacaoTela must have opened Conexao first.
        /// </summary>
        public static T InstanciarRN<T>()
        {
            return (T)Activator.CreateInstance(typeof(T), Conexao);
        }
    }

    public class Retorno<T>
    {
        public Retorno(bool ok, string mensagem, T dados)
        {
            Ok = ok;
            Mensagem = mensagem;
            Dados = dados;
        }

        public bool Ok { get; private set; }
        public string Mensagem { get; private set; }
        public T Dados { get; private set; }
    }

    public class Campo<T>
    {
        public Campo()
        {
        }

        public Campo(T valor)
        {
            Valor = valor;
            // Only this constructor marks content, so a field built with no value reports
            // TemConteudo false even though Valor holds default(T).
            TemConteudo = true;
        }

        public T Valor { get; private set; }
        public bool TemConteudo { get; private set; }

        public override string ToString()
        {
            return TemConteudo ? Valor.ToString() : String.Empty;
        }
    }
}
