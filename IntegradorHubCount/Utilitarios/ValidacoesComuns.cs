using IntegradorHubCount.Contratos.TratamentoResultados;
using IntegradorHubCount.Utilitarios.Enums;
using Mivorio.Empresarial.Utilitarios;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Mail;
using System.Reflection;
using System.Text;

namespace IntegradorHubCount.Utilitarios
{
    public static class ValidacoesComuns
    {
        /// <summary>
        /// The 27 Brazilian state codes, upper case; lookups upper-case the input first.
        /// </summary>
        private static readonly HashSet<string> EstadosValidos = new HashSet<string>
        {
            "AC", "AL", "AP", "AM", "BA", "CE", "DF", "ES", "GO", "MA",
            "MT", "MS", "MG", "PA", "PB", "PR", "PE", "PI", "RJ", "RN",
            "RS", "RO", "RR", "SC", "SP", "SE", "TO"
        };

        /// <summary>
        /// Verifica se o CEP é válido (8 dígitos numéricos).
        /// </summary>
        public static bool EhCepValido(string cep)
        {
            // Formatting is ignored: "01310-100" keeps 8 digits and passes.
            return !string.IsNullOrWhiteSpace(cep) && ExtrairNumeros(cep).Length == 8;
        }

        /// <summary>
        /// Valida se o valor é um CPF (11 dígitos) ou CNPJ (14 dígitos).
        /// </summary>
        public static bool EhCpfOuCnpj(string dados)
        {
            if (string.IsNullOrWhiteSpace(dados))
                return false;

            // CPF has 11 digits and CNPJ 14; any other count after removing formatting is rejected
            // before checksum checks.
            var numeros = UtilitarioTexto.RemoverFormatacaoCnpjCpf(dados);

            return numeros.Length switch
            {
                11 => UtilitarioTexto.CPFValido(numeros),
                14 => UtilitarioTexto.CnpjValido(numeros),
                _ => false
            };
        }

        /// <summary>
        /// Verifica se o e-mail informado é válido conforme os padrões do <see cref="MailAddress"/>.
        /// </summary>
        public static bool EhEmailValido(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
                return false;

            try
            {
                var endereco = new MailAddress(email);
                return endereco.Address == email;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Valida se a sigla do estado é válida.
        /// </summary>
        public static bool EhSiglaEstadoValida(string estado)
        {
            return !string.IsNullOrWhiteSpace(estado) &&
                   estado.Length == 2 &&
                   EstadosValidos.Contains(estado.ToUpper());
        }

        /// <summary>
        /// Extrai apenas os dígitos numéricos de uma string.
        /// </summary>
        public static string ExtrairNumeros(string dados)
        {
            if (string.IsNullOrWhiteSpace(dados))
                return string.Empty;

            var builder = new StringBuilder();
            foreach (char c in dados)
            {
                if (char.IsDigit(c))
                    builder.Append(c);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Verifica se o objeto informado não é nulo, vazio ou contém valores significativos.
        /// </summary>
        public static bool NaoEhNuloOuVazio<T>(this T obj)
        {
            if (obj == null)
                return false;

            // Whitespace-only strings count as empty.
            if (obj is string str)
                return !string.IsNullOrWhiteSpace(str);

            // Only reference-type sequences match IEnumerable<object>; a List<int> is not seen as
            // a list and always counts as filled.
            if (obj is IEnumerable<object> lista)
                return lista.Any();

            // Any other non-null value, including 0 or an empty DTO, counts as filled.
            return true;
        }

        /// <summary>
        /// Retorna a descrição associada a um valor de enum, caso exista.
        /// </summary>
        public static string ObterDescricao(this Enum valor)
        {
            if (valor == null)
                return string.Empty;

            var atributo = valor.GetType().GetMember(valor.ToString())
                                .FirstOrDefault()
                                ?.GetCustomAttribute<DescriptionAttribute>();

            // Falls back to the member name when no [Description] exists; combined flag values,
            // with no matching member, also fall back to ToString.
            return atributo?.Description ?? valor.ToString();
        }

        /// <summary>
        /// Retorna a mensagem de erro definida pelo atributo [Required] de uma propriedade.
        /// </summary>
        public static string ObterMensagemObrigatoriedade<T>(
            this T _,
            Expression<Func<T, object>> expressaoPropriedade)
        {
            string nome = ObterNomePropriedade(expressaoPropriedade);
            var propriedade = typeof(T).GetProperty(nome);

            var atributo = propriedade?
                .GetCustomAttributes(typeof(RequiredAttribute), false)
                .OfType<RequiredAttribute>()
                .FirstOrDefault();

            // Null when the property has no [Required] or no ErrorMessage; callers then build
            // their own message.
            return atributo?.ErrorMessage;
        }

        /// <summary>
        /// Retorna o nome de exibição definido no [Display] da propriedade.
        /// </summary>
        public static string ObterNomeDisplay<T>(
            this T _,
            Expression<Func<T, object>> expressaoPropriedade)
        {
            string nome = ObterNomePropriedade(expressaoPropriedade);
            var propriedade = typeof(T).GetProperty(nome);

            var atributo = propriedade?
                .GetCustomAttributes(typeof(DisplayAttribute), false)
                .OfType<DisplayAttribute>()
                .FirstOrDefault();

            // Without [Display] the raw property name is shown.
            return atributo?.Name ?? nome;
        }

        /// <summary>
        /// Valida um campo obrigatório em um objeto, adicionando falha se for nulo ou inválido.
        /// </summary>
        public static void ValidarCampoObrigatorio<TDto, TResultado>(
            TDto objeto,
            Expression<Func<TDto, object>> expressaoPropriedade,
            IResultado<TResultado> resultado,
            Func<object, bool> validacaoAdicional = null,
            string mensagemInvalido = null)
        {
            string nomeCampo = ObterNomeDisplay(objeto, expressaoPropriedade);
            string mensagemObrigatoria = ObterMensagemObrigatoriedade(objeto, expressaoPropriedade);

            // The expression is compiled on every call; this is reflection-heavy per field.
            var valor = expressaoPropriedade.Compile()(objeto);

            // A missing value stops here, so the extra validation only ever sees a filled value.
            if (!NaoEhNuloOuVazio(valor))
            {
                if (!string.IsNullOrEmpty(mensagemObrigatoria))
                    resultado.AdicionarFalha(nomeCampo, mensagemObrigatoria, ENivelResultado.Erro);
                else
                    resultado.AdicionarFalha(nomeCampo, $"{nomeCampo} é obrigatório.", ENivelResultado.Erro);

                return;
            }

            if (validacaoAdicional != null && !validacaoAdicional(valor))
            {
                resultado.AdicionarFalha(
                    nomeCampo,
                    mensagemInvalido ?? $"{nomeCampo} é inválido.",
                    ENivelResultado.Erro);
            }
        }

        /// <summary>
        /// Obtém o nome da propriedade a partir de uma expressão lambda.
        /// </summary>
        private static string ObterNomePropriedade<T>(Expression<Func<T, object>> expressao)
        {
            // Value-type properties arrive wrapped in a Convert node because the lambda returns
            // object, so the operand is unwrapped.
            MemberExpression membroFinal = expressao.Body as MemberExpression
                ?? (expressao.Body as UnaryExpression)?.Operand as MemberExpression;

            if (membroFinal != null)
            {
                return membroFinal.Member.Name;
            }

            // Only direct member access is accepted; method calls or computed expressions throw.
            throw new ArgumentException("A expressão deve referenciar uma propriedade válida.", nameof(expressao));
        }
    }
}
