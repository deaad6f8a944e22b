namespace UnityForms
{
}
