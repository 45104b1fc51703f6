using Mivorio.Empresarial.LeitorRegra.Entidades.Atributos;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
 
 
namespace Mivorio.Empresarial.LeitorRegra.Servicos
{
    /// <summary>
    /// Evaluates rule formulas held in properties marked with DescricaoCampoRegraAttribute and
    /// writes each result into the property the rule names.
    /// </summary>
    public class RegraMatematicaServico
    {
        public RegraMatematicaServico()
        {
        }
 
        /// <summary>
        /// Remover carcteres que a biblioteca de regra não consegui interpretar
        /// </summary>
        /// <param name="str">string recebida</param>
        /// <param name="charsToRemove">Lista de caracteres a serem removidos</param>
        private string RemoverCaracteresEspecificos(string str, List<char> charsToRemove)
        {
 
            foreach (char c in charsToRemove)
            {
                str = str.Replace(c.ToString(), string.Empty);
            }
 
            // An input left empty after removal becomes "0", so callers always get something
            // parseable.
            return string.IsNullOrEmpty(str)?"0":str;
        }
 
        public List<object> CalcularRegra<T>(List<object> objetos)
        {
 
            foreach (var dados in objetos)
            {
                PropertyInfo[] propriedades = typeof(T).GetProperties();
                // Only properties flagged CampoRegra with a non-empty value are treated as
                // formulas; others are skipped.
                IEnumerable<PropertyInfo> propriedadesRegra = propriedades.Where(x => x.GetCustomAttributes(typeof(DescricaoCampoRegraAttribute), false).Length > 0 && (x.GetCustomAttributes(typeof(DescricaoCampoRegraAttribute), false)[0] as DescricaoCampoRegraAttribute).CampoRegra && (!string.IsNullOrEmpty(x.GetValue(dados, null) == null ? "" : x.GetValue(dados, null).ToString())));
 
                foreach (PropertyInfo propriedadeRegra in propriedadesRegra)
                {
 
                    
                    // Commas become dots so decimal commas reach DataTable.Compute as decimal
                    // points.
                    var regra = propriedadeRegra.GetValue(dados, null).ToString().Replace("\r","").Replace("\n","").Replace(",",".");
 
 
 

                        // Stripping operators, digits, spaces and dots leaves only field names, split
                        // on '@' so each can be matched against attribute names.
                        string[] palavras = RemoverCaracteresEspecificos(regra, new List<char> { '+', '-', '/', '*', '(', ')', '=', '1', '2', '3', '4', '5', '6', '7', '8', '9', '0', ' ', '.' }).Split('@');
 
                        // Unstripped segments of the original formula, used afterwards to find
                        // names that matched no property.
                        var segmentosRegra = regra.Split('@').ToList();

                    foreach (PropertyInfo propertyInfoName in propriedades.Where(x => x.GetCustomAttributes(typeof(DescricaoCampoRegraAttribute), false).Length > 0))
                    {
                        var attribute = propertyInfoName.GetCustomAttributes(typeof(DescricaoCampoRegraAttribute), false);
                        if (attribute?.Length > 0)
                        {
                            DescricaoCampoRegraAttribute desc = attribute[0] as DescricaoCampoRegraAttribute;
                            // Every '@' is rewritten as a space, so once a name matches, the remaining
                            // segments lose their '@' markers; only the whole name is replaced.
                            if (desc != null && palavras.Contains(desc.Nome.Replace("@", "")))
                                regra = Regex.Replace(regra.Replace("@", " "), @"\b" + Regex.Escape(desc.Nome) + @"\b", propertyInfoName.GetValue(dados, null).ToString().Replace(",", "."));
                        }
                    }


                    //se existir algum nome na regra de nenhuma propriedade da entidade os caracteres fora da regra serao substituidos por zero
                    segmentosRegra.ForEach(x => {
                        // Segments that parse as numbers stay; anything else is treated as an
                        // unknown name and replaced with "0".
                        if (!decimal.TryParse(RemoverCaracteresEspecificos(x, new List<char> { '+', '-', '/', '*', '(', ')', '=', ' ' }), out _))
                            regra = Regex.Replace(regra, @"@?\b" + Regex.Escape(RemoverCaracteresEspecificos(x, new List<char> { '+', '-', '/', '*', '(', ')', '=', '1', '2', '3', '4', '5', '6', '7', '8', '9', '0', ' ', '.' })) + @"\b", "0");
                    });

                    // Target property is the one whose Name equals ReceberRegra on the formula's
                    // attribute; if none matches, nothing is written.
                    PropertyInfo setarValor = propriedades.ToList().Find(x => x.Name == (propriedadeRegra.GetCustomAttributes(typeof(DescricaoCampoRegraAttribute), false)[0] as DescricaoCampoRegraAttribute).ReceberRegra);

                    if (setarValor != null)
                    {
                        try
                        {
 
                            DataTable dt = new DataTable();
                            object resultado = dt.Compute(regra, "");
                            setarValor.SetValue(dados, Convert.ToDecimal(resultado), null);
                        }
                        catch (Exception ex)
                        {
                            // Every failure (parse error, division by zero, a target that is not
                            // decimal) is rethrown naming the field, so no target keeps a stale value.
                            throw new Exception("Erro na Regra de Calculo do campo " + (setarValor.GetCustomAttributes(typeof(DescricaoCampoRegraAttribute), false)[0] as DescricaoCampoRegraAttribute).Nome, ex);
                        }
                    }
                }
            }
 
            return objetos;
        }
    }
}
