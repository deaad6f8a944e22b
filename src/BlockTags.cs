public enum BlockTags
{
	None,
	Door
}
