/*
 * Signature for handlers of IParameter's Change event.
 */
namespace DallaTix
{
    public delegate void ParameterEventHandler(object sender, ParameterEventArgs e);
}
