/*
 * Tags a member with the name that rule formulas use for it, and can mark it as a formula whose
 * computed result is written to another property.
 */
using System;
 
namespace Mivorio.Empresarial.LeitorRegra.Entidades.Atributos
{
    [AttributeUsage(AttributeTargets.Property
                       | AttributeTargets.Field, AllowMultiple = false)]
    public class DescricaoCampoRegraAttribute : Attribute
    {
        public string Nome { get; set; }
        public bool CampoRegra { get; set; }
        /// <summary>
        /// Compared with the receiving property's declared name, not with its Nome.
        /// </summary>
        public string ReceberRegra { get; set; }
    }
}
